using System;
using System.Collections.Generic;
using System.Threading;
using Dalrotia.SoftwareUpdater.Core.Base;
using Dalrotia.SoftwareUpdater.Core.Enums;
using Dalrotia.SoftwareUpdater.Core.Interfaces;
using Dalrotia.SoftwareUpdater.Core.JobFunctionality;
using Dalrotia.SoftwareUpdater.Core.Utils;
using Xunit;

namespace Dalrotia.SoftwareUpdater.Core.Tests
{
    public class JobModelTests
    {
        [Fact]
        public void JobReportsProgressAndHandsItsResultToTheClientContext()
        {
            var id = JobProgress.CreateJobId(EJobType.ListOfInstalledApplications, "apps");
            IJobObjectResult<List<string>> job = new JobObjectResult<List<string>>(id);
            var context = new TypedJobContext<List<string>> { JobId = id };
            var states = new List<int>();
            context.StateChanged += (s, e) => states.Add(e.State.StateValue);
            var completed = new ManualResetEventSlim();
            object delivered = null;
            context.Completed += (s, e) => { delivered = e.Result; completed.Set(); };
            // the layer's part: running jobs report to the context, ended ones complete it with their result
            job.CallbackChange = progress =>
            {
                if (JobObject.JobEnded(progress.StateValue))
                    context.Complete(progress, Helper.DeserializeObject(job.SerializedResult, job.SerializedResultType));
                else
                    context.ChangeState(progress);
            };

            // a job created without starting at once is started through its context
            context.StartExecuter = jobId => { if (jobId == job.Id) job.UpdateProgress(1, 50, 2); };
            context.StartJob();
            job.Result = new List<string> { "a", "b" };
            job.UpdateEndState();

            Assert.True(completed.Wait(5000));
            Assert.Equal("apps", job.ObjectId);
            Assert.Equal(new[] { (int)EJobState.Running }, states);
            Assert.True(job.SuccessfullEnd());
            Assert.Equal(100, job.ProgressPercentage);
            Assert.NotNull(job.Begin);
            Assert.NotNull(job.End);
            Assert.Equal(new[] { "a", "b" }, context.Result);
            Assert.Same(context.Result, delivered);
        }

        [Fact]
        public void AnErrorOutweighsCancelAndEndedJobsIgnoreProgress()
        {
            var job = new JobObject("job");
            job.UpdateEndState(true, new InvalidOperationException("disk full"));

            Assert.Equal(EJobState.Failed, job.State);
            Assert.Equal("disk full", job.ErrorMessage);
            job.UpdateProgress(1, 10, 2);
            Assert.Equal(EJobState.Failed, job.State);
            Assert.Equal(0, job.ProgressPercentage);
        }
    }
}
