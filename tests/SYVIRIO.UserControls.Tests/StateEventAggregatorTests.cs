/*
 * Checks that StateEventAggregator delivers a published message to a subscriber only when the UI
 * thread processes its messages, and that a listener gets nothing more once unsubscribed.
 */
using System.Windows.Forms;
using MELRERO.Core.Messaging;
using Xunit;

namespace SYVIRIO.UserControls.Tests
{
    public class StateEventAggregatorTests
    {
        private sealed class Saved : MELRERO.Core.Messaging.Message
        {
        }

        private sealed class Listener : IListener<Saved>
        {
            internal int Received;
            public void Receive(Saved receivedEvent) => Received++;
            public void StopListening() => StateEventAggregator.Unsubscribe(this);
            public void Dispose() => StopListening();
        }

        [Fact]
        public void PublishedMessageReachesSubscriberOnTheUiThread()
        {
            var listener = new Listener();
            Ui.Run(() =>
            {
                StateEventAggregator.InitDefault();
                StateEventAggregator.Subscribe(listener);
                StateEventAggregator.Publish(new Saved());
                // Not yet delivered: Publish returns before the listener runs, and the DoEvents
                // below lets the delivery happen.
                Assert.Equal(0, listener.Received);
                Application.DoEvents();
                listener.StopListening();
                StateEventAggregator.Publish(new Saved());
                Application.DoEvents();
            });
            // Read after Ui.Run returns: one delivery, because the second Publish came after
            // StopListening.
            Assert.Equal(1, listener.Received);
        }
    }
}
