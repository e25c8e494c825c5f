/*
 * Relays scan progress and product-change notifications through one process-wide instance reached
 * via Instance. Progress is a count of steps against StepCount. DoProgress adds one step,
 * DoProgressValue adds a fraction, and DoEnd jumps to the end. Each then raises ProgressChanged
 * with a snapshot built by GetProgress or GetEnd. The counters change under SyncRoot, while the
 * events are raised after the lock is released. ResetProgressNotification drops every progress
 * subscriber and zeroes the counters but keeps StepCount.
 */
using System;
using Dalrotia.SoftwareUpdater.Core.Base;
using Dalrotia.SoftwareUpdater.Core.Enums;
using Dalrotia.SoftwareUpdater.Core.Interfaces;
using Dalrotia.SoftwareUpdater.Core.Products;
using NLog;

namespace Dalrotia.SoftwareUpdater.Inspector.Utils
{
    public class InternalEventProxy
    {
        private static InternalEventProxy instance;

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private static readonly object SyncRoot = new object();

        /// <summary>
        /// Whole steps reported to listeners, never above StepCount. currentFloatValue holds the
        /// fractional running total that DoProgressValue accumulates.
        /// </summary>
        private int currentValue;
        private float currentFloatValue;

        //Contains the number of steps need to be taken untill the progression is complete
        private int stepCount;

        private InternalEventProxy()
        {
            StepCount = 0;
            currentValue = 0;
            currentFloatValue = 0f;
        }

        public event EventHandler<IJobProgress> ProgressChanged;
        public event EventHandler<ProductEventArg> ProductChanged;

        public static InternalEventProxy Instance
        {
            get
            {
                // Checking for an instance before locking keeps later calls off the lock. The
                // second check inside the lock stops two first callers from each creating one.
                if (instance != null)
                {
                    return instance;
                }

                lock (SyncRoot)
                {
                    if (instance == null)
                    {
                        instance = new InternalEventProxy();
                    }
                }

                return instance;
            }
        }

        public int StepCount
        {
            get
            {
                lock (SyncRoot)
                {
                    return stepCount;
                }
            }
            set
            {
                lock (SyncRoot)
                {
                    stepCount = value;
                }
            }
        }

        public void DoProgress()
        {
            lock (SyncRoot)
            {
                // The count stops at StepCount, so extra calls still notify but keep reporting the
                // final step. The float total moves with it so that DoProgressValue continues from
                // the same point.
                if (currentValue < StepCount)
                {
                    currentValue++;
                    currentFloatValue++;

                }
            }

            ProgressChanged?.Invoke(this, GetProgress());
        }

        /// <summary>
        /// A better approach to track the progress. This allows to increment with accurate value
        /// by using a float variable
        /// </summary>
        /// <param name="value"></param>
        public void DoProgressValue(float value)
        {
            bool notify;
            lock (SyncRoot)
            {
                currentFloatValue = (currentFloatValue + value);
                // Listeners hear only when the whole part changes. With StepCount 10 and a total
                // of 2.0, adding 0.4 gives 2.4, which still truncates to 2, so no event fires.
                // Adding 0.7 more gives 3.1, which sets currentValue to 3 and notifies. The
                // comparison uses the unclamped total, so once past StepCount it can still fire
                // while the count stays at StepCount.
                notify = currentValue != (int)currentFloatValue;
                if ((int)currentFloatValue < StepCount)
                {
                    currentValue = (int)currentFloatValue;
                }
                else
                {
                    currentValue = StepCount;
                }
            }

            if (notify)
            {
                ProgressChanged?.Invoke(this, GetProgress());
            }
        }

        public void DoEnd(bool ok = true, Exception ex = null)
        {
            lock (SyncRoot)
            {
                // Both counters are forced to the end, so a later DoProgress or DoProgressValue
                // starts from StepCount rather than from the point reached before.
                currentValue = StepCount;
                currentFloatValue = StepCount;
            }

            ProgressChanged?.Invoke(this, GetEnd(ok, ex));
        }

        public void DoProductChange(EProductChangeState changeState, Product product, Product newProduct = null)
        {
            Logger.Info("InternalEventProxy:DoProductChange->" + product.UniqueId);
            ProductChanged?.Invoke(this, new ProductEventArg
            {
                Product = product,
                ChangeState = changeState,
                NewProduct = newProduct
            });
        }

        public void DoTextChange(string text)
        {
            ProgressChanged?.Invoke(this, GetProgress(text));
        }

        public void ResetProductNotification()
        {
            // Setting the event to null detaches every ProductChanged handler at once, not only
            // those of one subscriber.
            ProductChanged = null;
        }

        public void ResetProgressNotification()
        {
            ProgressChanged = null;
            currentValue = 0;
            currentFloatValue = 0f;
        }

        public void Reset()
        {
            // Only the static reference is cleared. The next Instance call builds a fresh proxy
            // with StepCount 0, while code still holding the old object keeps its handlers and
            // counters.
            instance = null;
            currentValue = 0;
            currentFloatValue = 0f;
        }

        private IJobProgress GetProgress(string text = null)
        {
            IJobProgress progress = new JobProgress(string.Empty);
            progress.CurrentCount = currentValue;
            int total = StepCount;
            progress.TotalCount = total;
            // Integer division: 3 of 8 steps gives 37. A StepCount of zero reports 0.
            progress.ProgressPercentage = total == 0 ? 0 : (currentValue * 100) / total;
            progress.CustomText = text;

            return progress;
        }

        private IJobProgress GetEnd(bool ok, Exception ex = null)
        {
            // The end report always shows 100% with count equal to total. A failure only adds the
            // JobFailed state, plus the message and exception type when an exception is given.
            IJobProgress endProgress = new JobProgress(string.Empty);
            endProgress.CurrentCount = StepCount;
            endProgress.TotalCount = StepCount;
            endProgress.ProgressPercentage = 100;
            endProgress.CustomText = string.Empty;

            if (ok)
            {
                return endProgress;
            }
            
            endProgress.StateValue = SoftwareInProgressStates.JobFailed;
            if (ex != null)
            {
                endProgress.ErrorMessage = ex.Message;
                endProgress.ErrorExceptionType = ex.GetType().ToString();
            }
            return endProgress;
        }
    }
}
