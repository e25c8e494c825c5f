// Stand-in for WinService.Common's AsyncLazy<T>: a value made once, asynchronously, on first use.
using System;
using System.Threading.Tasks;

namespace WinService.Common
{
    public class AsyncLazy<T> : Lazy<Task<T>>
    {
        public AsyncLazy(Func<Task<T>> taskFactory)
            : base(() => Task.Run(taskFactory))
        {
        }
    }
}
