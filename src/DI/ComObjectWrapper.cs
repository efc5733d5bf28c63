/*
 * Holds one object and, on Dispose, releases it if it is a COM object and clears the reference, so
 * a second Dispose does nothing.
 */
using System.Runtime.InteropServices;

namespace SBO.DI
{
    internal class ComObjectWrapper<T> : System.IDisposable where T : class
    {
        public ComObjectWrapper(T resource)
        {
            Resource = resource;
        }

        public T Resource { get; private set; }

        public void Dispose()
        {
            if (Resource == null || !Marshal.IsComObject(Resource))
            {
                return;
            }

            Marshal.ReleaseComObject(Resource);
            Resource = null;
        }
    }
}
