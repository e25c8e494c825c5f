// Stand-in for SQL Server under EF6: where each database lives (one file per server and database, in a folder of
// this machine), and how commands reach it. A command outside a transaction locks the file, reads it, runs and
// writes it back; a transaction runs its commands on its own copy and, when it commits, runs its writes again on
// the file under the lock. The lock is held only while one command or one commit runs, and it holds between
// processes, so the console's dialogs and a program started by a task see the same data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Transactions;

namespace SqlServer.StandIn
{
    internal static class DatabaseFile
    {
        private static readonly Dictionary<string, object> _locks = new Dictionary<string, object>();

        /// <summary>The folder of the data files: SQLSERVER_STANDIN_DATA, else the user's local application data.</summary>
        internal static string Folder =>
            Environment.GetEnvironmentVariable("SQLSERVER_STANDIN_DATA") is string folder && folder.Length > 0
                ? folder
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SqlServer.StandIn");

        internal static string PathOf(string server, string database)
        {
            string Clean(string name) => string.Concat((name ?? string.Empty).ToLowerInvariant().Select(c => char.IsLetterOrDigit(c) || c == '-' || c == '.' ? c : '_'));
            return Path.Combine(Folder, Clean(server), Clean(database) + ".xml");
        }

        internal static void Create(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var stream = new FileStream(path, FileMode.CreateNew, FileAccess.Write))
                new Catalog().Write(stream);
        }

        /// <summary>Runs a command on the file's data under its lock, writing the data back when the command changes it.</summary>
        internal static T Run<T>(string path, Func<Catalog, T> command, bool writes)
        {
            object processLock;
            lock (_locks)
            {
                if (!_locks.TryGetValue(path, out processLock))
                    _locks[path] = processLock = new object();
            }

            lock (processLock)
            {
                using (FileStream stream = Lock(path))
                {
                    Catalog catalog = Catalog.Read(stream);
                    T result = command(catalog);
                    if (writes)
                    {
                        stream.Position = 0;
                        catalog.Write(stream);
                        stream.Flush(true);
                    }

                    return result;
                }
            }
        }

        private static FileStream Lock(string path)
        {
            DateTime giveUp = DateTime.UtcNow.AddSeconds(30);
            while (true)
            {
                FileStream stream;
                try
                {
                    stream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
                }
                catch (FileNotFoundException)
                {
                    throw Errors.Sql(4060, 11, "Cannot open database \"{0}\" requested by the login. The login failed.", Path.GetFileNameWithoutExtension(path));
                }

                try
                {
                    stream.Lock(0, 1);
                    return stream;
                }
                catch (IOException) when (DateTime.UtcNow < giveUp)
                {
                    stream.Dispose();
                    Thread.Sleep(20);
                }
                catch (IOException)
                {
                    stream.Dispose();
                    throw Errors.Sql(-2, 11, "Execution Timeout Expired. The database file '{0}' stayed locked.", path);
                }
            }
        }
    }

    /// <summary>
    /// A transaction on one database: its commands see its own copy of the data; its writes reach the file at commit.
    /// </summary>
    internal sealed class Session : IEnlistmentNotification
    {
        private static readonly Dictionary<(Transaction, string), Session> _enlisted = new Dictionary<(Transaction, string), Session>();
        private readonly string _path;
        private readonly List<Func<Catalog, int>> _writes = new List<Func<Catalog, int>>();
        private Catalog _copy;

        internal Session(string path) => _path = path;

        /// <summary>The session of a System.Transactions transaction (a TransactionScope) on this database, enlisted once.</summary>
        internal static Session Of(Transaction transaction, string path)
        {
            lock (_enlisted)
            {
                if (!_enlisted.TryGetValue((transaction, path), out Session session))
                {
                    _enlisted[(transaction, path)] = session = new Session(path);
                    transaction.EnlistVolatile(session, EnlistmentOptions.None);
                    transaction.TransactionCompleted += (sender, e) => { lock (_enlisted) _enlisted.Remove((transaction, path)); };
                }

                return session;
            }
        }

        internal T Run<T>(Func<Catalog, T> command, bool writes)
        {
            lock (_writes)
            {
                if (_copy == null)
                    _copy = DatabaseFile.Run(_path, catalog => catalog, false);
                T result = command(_copy);
                if (writes)
                    _writes.Add(catalog => { command(catalog); return 0; });
                return result;
            }
        }

        internal void Commit()
        {
            lock (_writes)
            {
                if (_writes.Count > 0)
                    DatabaseFile.Run(_path, catalog => _writes.Sum(write => write(catalog)), true);
                _writes.Clear();
                _copy = null;
            }
        }

        internal void Rollback()
        {
            lock (_writes)
            {
                _writes.Clear();
                _copy = null;
            }
        }

        void IEnlistmentNotification.Prepare(PreparingEnlistment preparingEnlistment)
        {
            try
            {
                Commit();
                preparingEnlistment.Prepared();
            }
            catch (Exception exception)
            {
                preparingEnlistment.ForceRollback(exception);
            }
        }

        void IEnlistmentNotification.Commit(Enlistment enlistment) => enlistment.Done();

        void IEnlistmentNotification.Rollback(Enlistment enlistment)
        {
            Rollback();
            enlistment.Done();
        }

        void IEnlistmentNotification.InDoubt(Enlistment enlistment) => enlistment.Done();
    }
}
