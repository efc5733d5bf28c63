// Stand-in for the outside profiler API: nothing is attached and nothing is measured or saved.
namespace JetBrains.Profiler.Windows.Api
{
    public static class PerformanceProfiler
    {
        private static bool _sessionOpen;

        /// <summary>
        /// Detaching is possible while no session is open.
        /// </summary>
        public static bool CanDetach => !_sessionOpen;

        public static void Begin()
        {
            _sessionOpen = true;
        }

        public static void Start()
        {
        }

        public static void Stop()
        {
        }

        public static void EndSave()
        {
            _sessionOpen = false;
        }

        public static void Detach()
        {
        }
    }
}
