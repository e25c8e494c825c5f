// Stand-in for the Windows Update Agent COM interop (WUApiLib): searching, downloading and
// installing updates. There is no Windows Update Agent here: a search finds no update, and an
// installation succeeds only for an empty collection; each update in it fails.
using System.Collections;
using System.Collections.Generic;

namespace WUApiLib
{
    public enum OperationResultCode
    {
        orcNotStarted = 0,
        orcInProgress = 1,
        orcSucceeded = 2,
        orcSucceededWithErrors = 3,
        orcFailed = 4,
        orcAborted = 5
    }

    public interface IUpdate
    {
        string Title { get; }
    }

    public interface IWindowsDriverUpdate : IUpdate
    {
        string DriverHardwareID { get; }
    }

    public class UpdateCollection : IEnumerable
    {
        private readonly List<IUpdate> updates = new List<IUpdate>();

        public int Count => updates.Count;

        public IUpdate this[int index] => updates[index];

        public int Add(IUpdate update)
        {
            updates.Add(update);
            return updates.Count - 1;
        }

        public IEnumerator GetEnumerator() => updates.GetEnumerator();
    }

    public interface ISearchResult
    {
        UpdateCollection Updates { get; }
    }

    public interface IUpdateInstallationResult
    {
        OperationResultCode ResultCode { get; }
    }

    public interface IInstallationResult
    {
        OperationResultCode ResultCode { get; }
        bool RebootRequired { get; }
        IUpdateInstallationResult GetUpdateResult(int updateIndex);
    }

    public class UpdateSearcher
    {
        private sealed class SearchResult : ISearchResult
        {
            public UpdateCollection Updates { get; } = new UpdateCollection();
        }

        public ISearchResult Search(string criteria) => new SearchResult();
    }

    public class UpdateDownloader
    {
        public UpdateCollection Updates { get; set; }

        public void Download()
        {
        }
    }

    public class UpdateInstaller
    {
        private sealed class InstallationResult : IInstallationResult, IUpdateInstallationResult
        {
            public OperationResultCode ResultCode { get; set; }
            public bool RebootRequired => false;
            public IUpdateInstallationResult GetUpdateResult(int updateIndex) => new InstallationResult { ResultCode = OperationResultCode.orcFailed };
        }

        public UpdateCollection Updates { get; set; }

        public IInstallationResult Install() => new InstallationResult
        {
            ResultCode = Updates == null || Updates.Count == 0 ? OperationResultCode.orcSucceeded : OperationResultCode.orcFailed
        };
    }

    public class UpdateSession
    {
        public UpdateSearcher CreateUpdateSearcher() => new UpdateSearcher();

        public UpdateDownloader CreateUpdateDownloader() => new UpdateDownloader();

        public UpdateInstaller CreateUpdateInstaller() => new UpdateInstaller();
    }
}
