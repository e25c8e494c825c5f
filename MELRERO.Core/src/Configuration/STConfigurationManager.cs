/*
 * Lazily opens and caches the application, per-user roaming and per-user roaming-and-local
 * configuration files, and hands out their file paths and sections under one ReaderWriterLockSlim.
 * Readers take an upgradeable read lock, and the Ensure helpers upgrade to the write lock only
 * while their cache field is still null. SaveConfiguration writes every opened file under the
 * write lock and empties the caches so the next read reopens from disk. It then raises
 * ConfigurationSaved.
 */
using System;
using System.Configuration;
using System.Threading;

namespace MELRERO.Core.Configuration
{
    public static class STConfigurationManager
    {
        /// <summary>
        /// Null until first requested and again after each SaveConfiguration; there is one field
        /// per ConfigurationUserLevel.
        /// </summary>
        private static System.Configuration.Configuration _appConfig;
        private static System.Configuration.Configuration _localAndRoamingConfig;
        private static System.Configuration.Configuration _roamingConfig;
        /// <summary>
        /// Only one thread at a time may hold the upgradeable read lock, so GetFilePath and
        /// GetSection calls run one after another rather than in parallel.
        /// </summary>
        private static readonly ReaderWriterLockSlim _lock = new ReaderWriterLockSlim();
        public static event EventHandler ConfigurationSaved;

        public static string GetFilePath(ConfigurationUserLevel userLevel)
        {
            // Upgradeable rather than plain read mode is needed because the Ensure call may enter
            // the write lock, which ReaderWriterLockSlim allows only as an upgrade from this mode.
            _lock.EnterUpgradeableReadLock();
            try
            {
                switch (userLevel)
                {
                    case ConfigurationUserLevel.None:
                        EnsureAppConfiguration();
                        return _appConfig.FilePath;
                    case ConfigurationUserLevel.PerUserRoaming:
                        EnsureRoamingConfiguration();
                        return _roamingConfig.FilePath;
                    case ConfigurationUserLevel.PerUserRoamingAndLocal:
                        EnsureLocalAndRoamingConfiguration();
                        return _localAndRoamingConfig.FilePath;
                    default:
                        // All three enum members are handled, so this is reached only for a value
                        // cast from an undefined number, such as (ConfigurationUserLevel)15.
                        throw new ArgumentOutOfRangeException(nameof(userLevel), userLevel, string.Empty);
                }
            }
            finally
            {
                _lock.ExitUpgradeableReadLock();
            }
        }

        public static TConfiguration GetSection<TConfiguration>(ConfigurationUserLevel userLevel, string sectionName)
            where TConfiguration : ConfigurationSection
        {
            _lock.EnterUpgradeableReadLock();
            try
            {
                switch (userLevel)
                {
                    case ConfigurationUserLevel.None:
                        EnsureAppConfiguration();
                        // A missing section gives null, which the cast passes through; a section
                        // of another type throws InvalidCastException.
                        return (TConfiguration) _appConfig.GetSection(sectionName);
                    case ConfigurationUserLevel.PerUserRoaming:
                        EnsureRoamingConfiguration();
                        return (TConfiguration) _roamingConfig.GetSection(sectionName);
                    case ConfigurationUserLevel.PerUserRoamingAndLocal:
                        EnsureLocalAndRoamingConfiguration();
                        return (TConfiguration) _localAndRoamingConfig.GetSection(sectionName);
                    default:
                        throw new ArgumentOutOfRangeException(nameof(userLevel), userLevel, string.Empty);
                }
            }
            finally
            {
                _lock.ExitUpgradeableReadLock();
            }
        }

        public static void SaveConfiguration()
        {
            _lock.EnterWriteLock();
            try
            {
                // Stays false when nothing was opened since the last save, so no event is raised
                // for a call with nothing to write.
                bool changed = false;
                if (_localAndRoamingConfig != null)
                {
                    _localAndRoamingConfig.Save();
                    // Dropping the cached object forces the next read to reopen the file, picking
                    // up what was just saved.
                    _localAndRoamingConfig = null;
                    changed = true;
                }

                if (_roamingConfig != null)
                {
                    _roamingConfig.Save();
                    _roamingConfig = null;
                    changed = true;
                }

                if (_appConfig != null)
                {
                    _appConfig.Save();
                    _appConfig = null;
                    changed = true;
                }

                if (changed)
                {
                    // Handlers run on the calling thread while the write lock is still held.
                    ConfigurationSaved?.Invoke(null, EventArgs.Empty);
                }
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        private static void EnsureAppConfiguration()
        {
            // The check without the write lock lets an already cached configuration skip the write
            // lock entirely.
            if (_appConfig == null)
            {
                _lock.EnterWriteLock();
                try
                {
                    if (_appConfig == null)
                    {
                        _appConfig = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                    }
                }
                finally
                {
                    _lock.ExitWriteLock();
                }
            }
        }

        private static void EnsureRoamingConfiguration()
        {
            if (_roamingConfig == null)
            {
                _lock.EnterWriteLock();
                try
                {
                    if (_roamingConfig == null)
                    {
                        _roamingConfig = ConfigurationManager.OpenExeConfiguration(
                            ConfigurationUserLevel.PerUserRoaming
                        );
                    }
                }
                finally
                {
                    _lock.ExitWriteLock();
                }
            }
        }

        private static void EnsureLocalAndRoamingConfiguration()
        {
            if (_localAndRoamingConfig == null)
            {
                _lock.EnterWriteLock();
                try
                {
                    if (_localAndRoamingConfig == null)
                    {
                        _localAndRoamingConfig = ConfigurationManager.OpenExeConfiguration(
                            ConfigurationUserLevel.PerUserRoamingAndLocal
                        );
                    }
                }
                finally
                {
                    _lock.ExitWriteLock();
                }
            }
        }
    }
}
