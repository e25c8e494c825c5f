using System.Runtime.CompilerServices;
using MELRERO.Core;
using MELRERO.Core.Diagnostics;
using MELRERO.Data.DbAccessLayer;

namespace MELRERO.Data
{
    /// <summary>
    /// Provides access to data repositories.
    /// </summary>
    public static class RepositoryFactory
    {
        /// <summary>
        /// One shared factory for the whole process; it is created the first time this class is
        /// used.
        /// </summary>
        private static readonly IRepositoryFactory _factory = new DbRepositoryFactory();

        /// <summary>
        /// Gets the current repository factory.
        /// </summary>
        public static IRepositoryFactory Current
        {
            get { return _factory; }
        }
    }
}
