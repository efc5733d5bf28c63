/*
 * Wraps any reference in a ComObjectWrapper so that a using block can release it.
 */
namespace SBO.DI
{
    internal static class ComExtensions
    {
        public static ComObjectWrapper<T> WithComCleanup<T>(this T resource) where T : class
        {
            return new ComObjectWrapper<T>(resource);
        }
    }
}
