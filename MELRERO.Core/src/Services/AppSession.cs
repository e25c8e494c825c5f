/*
 * Exposes one lazily created AppSession through the static Session property; the constructor and
 * StartUp both have empty bodies.
 */
using System;
using System.Threading.Tasks;

namespace MELRERO.Core.Services
{
    internal class AppSession
    {
        public AppSession()
        {

        }
        /// <summary>
        /// Lazy&lt;T&gt; with only a factory is thread-safe, so concurrent first reads of Session
        /// still build exactly one instance.
        /// </summary>
        private static readonly Lazy<AppSession> session = new Lazy<AppSession>(() =>
        {
            return new AppSession();
        });

        private static global::System.Func<AppSession> cr;
        public async Task StartUp()
        {

        }
        public static AppSession Session
        {
            get
            {
                return session.Value;
            }
        }
    }
}
