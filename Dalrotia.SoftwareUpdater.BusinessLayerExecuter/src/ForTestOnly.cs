/*
 * Builds a list of numbered test strings, pausing between entries and raising OnStateChanged after
 * each one. A single JobProgress is updated in place and passed with every event; it is marked
 * done on the last item, or error if the loop throws.
 */
using Dalrotia.SoftwareUpdater.Core.Base;
using Dalrotia.SoftwareUpdater.Core.Interfaces;
using Dalrotia.SoftwareUpdater.Core.JobFunctionality;
using NLog;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Dalrotia.SoftwareUpdater.BusinessLayerExecuter
{
    public class ForTestOnly
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public event StateChangedEventHandler OnStateChanged;


        internal IEnumerable<string> ListOfTestString(int count, int delay)
        {
            var log = new List<string>();

            // only for trigger event
            IJobProgress progress = new JobProgress(Guid.NewGuid().ToString());


            try
            {
                for (var i = 1; i <= count; i++)
                {
                    var item = string.Format("{0:#.###} - Test string {0:#.###} and some more text hier and long text", i);

                    log.Add(item);

                    Thread.Sleep(delay);

                   

                    progress.CurrentCount = i;
                    // Integer division truncates, so with count 3, i=1 reports 33 and i=3 reports
                    // 100. A count of zero or less skips the loop, so this never divides by zero.
                    progress.ProgressPercentage = (i * 100) / count;

                    if (i == count)
                    {
                        progress.StateValue = EnumState.done;
                    }


                    OnStateChanged?.Invoke(this, new StateChangedEventArgs(progress));

                }
            }
            catch (Exception)
            {
                // Exceptions from Thread.Sleep or from event subscribers end the loop here, and
                // the strings built so far are still returned.
                progress.StateValue = EnumState.error;
                OnStateChanged?.Invoke(this, new StateChangedEventArgs(progress));
            }

            Logger.Info("Waiting??");

            return log;
        }

    }
}
