/*
 * Creates a COM object of type T and releases it on Dispose; Com returns it until then and throws
 * ObjectDisposedException afterwards.
 */
using System;
using System.Runtime.InteropServices;

namespace MELRERO.Core.Com
{
    public sealed class SafeCom<T>: IDisposable
        where T : class, new()
    {
        private T _comObject;

        public SafeCom()
        {
            // Throws before any instance is created when T is not a COM type.
            if (!typeof(T).IsCOMObject)
            {
                throw new InvalidOperationException(typeof(T).ToString());
            }

            _comObject = new T();
        }

        public T Com
        {
            get
            {
                if (_comObject == null)
                {
                    throw new ObjectDisposedException(typeof(T).ToString());
                }

                return _comObject;
            }
        }

        public void Dispose()
        {
            if (_comObject != null)
            {
                Marshal.FinalReleaseComObject(_comObject);
                // Nulling the field makes repeated Dispose calls do nothing.
                _comObject = null;
                GC.SuppressFinalize(this);
            }
        }
    }
}
