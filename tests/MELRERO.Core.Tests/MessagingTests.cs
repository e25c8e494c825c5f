/*
 * Checks that EventAggregator delivers a message only to listeners subscribed to its type, and
 * that Send returns how many listeners it reached. After Unsubscribe, the same message reaches
 * none. The private Listener records every message it receives.
 */
using System.Collections.Generic;
using MELRERO.Core.Messaging;
using Xunit;

namespace MELRERO.Core.Tests
{
    public class MessagingTests
    {
        private sealed class Changed : Message { }
        private sealed class Other : Message { }

        private sealed class Listener : IListener<Changed>
        {
            public readonly List<Message> Received = new List<Message>();
            public void Receive(Changed receivedEvent) => Received.Add(receivedEvent);
            public void StopListening() { }
            public void Dispose() { }
        }

        [Fact]
        public void AggregatorDeliversEachMessageToTheListenersOfItsType()
        {
            // The received list is checked right after Send, so delivery through this dispatcher
            // must finish before Send returns.
            var aggregator = new EventAggregator(new Dispatcher(null));
            var listener = new Listener();
            aggregator.Subscribe(listener);

            Assert.Equal(1, aggregator.Send(new Changed()));
            Assert.Equal(0, aggregator.Send(new Other()));
            Assert.Single(listener.Received);

            aggregator.Unsubscribe(listener);
            Assert.Equal(0, aggregator.Send(new Changed()));
            // The list still holds one message, so the unsubscribed listener received nothing
            // more.
            Assert.Single(listener.Received);
        }
    }
}
