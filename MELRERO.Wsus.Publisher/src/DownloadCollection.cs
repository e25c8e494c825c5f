using System;
using System.Collections;
using System.Collections.Generic;

namespace MELRERO.Wsus.Publisher
{
    /// <summary>
    /// Contained with a XML input file, this defines a set of package downloads to be
    /// performed by WSUS Publisher. This method of using Publisher is not documented,
    /// and is not officially supported. It is primarily used to enable downloading
    /// on a computer that doesn't have the necessary permissions to create stores
    /// in the Windows Server Update Services catalogs (typically because the account
    /// is not in the WSUS Administrator group).
    /// </summary>
    [Serializable]
    public sealed class DownloadCollection : IEnumerable<DownloadItem>
    {
        #region Fields

        /// <summary>
        /// The list is created once and is never replaced, so Downloads always returns the same
        /// live list.
        /// </summary>
        private readonly List<DownloadItem> _downloads;

        #endregion // Fields

        public DownloadCollection()
        {
            _downloads = new List<DownloadItem>();
        }

        /// <summary>
        /// Count is read from the live list, so it always matches what enumeration returns.
        /// </summary>
        public int Count {
          get { return Downloads.Count; }
        }

        /// <summary>
        /// The packages to download.
        /// </summary>
        public IList<DownloadItem> Downloads
        {
            get { return _downloads; }
        }

        /// <summary>
        /// Null and duplicate items are stored as given; nothing is checked here.
        /// </summary>
        public void Add(DownloadItem item)
        {
          this.Downloads.Add(item);
        }

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _downloads.GetEnumerator();
        }

        public IEnumerator<DownloadItem> GetEnumerator()
        {
            return _downloads.GetEnumerator();
        }

        #endregion // IEnumerable Members
    }
}
