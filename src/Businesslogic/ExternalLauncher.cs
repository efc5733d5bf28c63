using System;
using System.Diagnostics;
using System.Threading;
using SBO.AddonLogic;
using SBO.UI;

namespace SBO.Businesslogic
{
    /// <summary>
    /// Used to start up external processes
    /// </summary>
    /// Wrapper class created in order to keep references to 3rd. part assemblies inside bounds
    public static class ExternalLauncher
    {
        /// <summary>
        /// A method used to start up an external application
        /// </summary>
        /// <param name="fileName">the file to start</param>
        /// <param name="arguments">the arguments to send with it</param>
        public static void Run(string fileName, string arguments)
        {
            //Create isolated call
            ThreadClass isolated = new ThreadClass();
            // Only the file and argument strings are stored; the process is started on the new
            // thread, so this call returns without waiting.
            isolated.SetData(fileName, arguments);
            //Start thread
            Thread thread = new Thread(isolated.StartListener);
            // The thread is neither joined nor observed, so a start failure shows up only as the
            // message box raised inside ThreadClass.
            thread.Start();
        }

        /// <summary>
        /// A method used to start up an external application
        /// </summary>
        /// <param name="psi">ProcesStartInfo to use to start process</param>
        /// <param name="waitForExit">wait for external process to exit?</param>
        /// <param name="timeoutInMiliseconds">a value defined in miliseconds</param>
        /// <param name="timeout">out if a timeout situation happened</param>
        public static void Run(ProcessStartInfo psi, bool waitForExit, int timeoutInMiliseconds, out bool timeout)
        {
            // Reset first because an out parameter must be assigned on every path, including an
            // immediate return.
            timeout = false;
            //Create isolated call

            ThreadClass isolated = new ThreadClass();
            isolated.SetData(psi, waitForExit);
            //Start thread

            Thread thread = new Thread(isolated.StartListener);
            // The start time is taken before Start so the timeout also covers the time spent
            // launching the process.
            DateTime start = DateTime.Now;
            thread.Start();

            // This loop spins on the calling thread until the worker ends or the timeout elapses.
            // The worker thread itself is not stopped when timeout becomes true.
            while (thread.IsAlive && !timeout)
            {
                // With timeoutInMiliseconds at 0 or below, timeout becomes true on the first pass
                // the thread is still alive.
                if (((DateTime.Now - start).TotalMilliseconds > timeoutInMiliseconds))
                {
                    timeout = true;
                }
            }
        }
        /// <summary>
        /// A method used to start up an external application without any arguments
        /// </summary>
        /// <param name="fileName">the file to start</param>
        public static void Run(string fileName)
        {
            // In browser access the add-on runs remotely, so a web address cannot be opened on the
            // user's machine and is shown to the user instead.
            if (Addon.IsBrowserAccess())
            {
                // This is a plain substring test, so any local path containing "http" or "www" is
                // also treated as a link here.
                if (fileName.Contains("http") || fileName.Contains("www"))
                {
                    //Opening in browser is not possible.
                    SBO.UI.Notification.MessageBox(AddonLogic.LRF.SboTranslation.PleaseVisit + fileName);
                    return;
                }
            }

            // An empty argument string makes the worker call the single-parameter Process.Start
            // overload.
            Run(fileName, string.Empty);
        }
    }
    /// <summary>
    /// Used to manage the multithreading of external start ups
    /// </summary>
    /// Wrapper class created in order to keep references to 3rd. part assemblies inside bounds
    internal class ThreadClass
    {
        private string _fileName;
        private string _arguments;
        private ProcessStartInfo _psi;
        private bool _waitUntilExit;

        /// <summary>
        /// Entry point of the worker thread. The ProcessStartInfo path takes precedence over the
        /// file and argument fields whenever _psi is set.
        /// </summary>
        internal void StartListener()
        {
            try
            {
                if (_psi != null)
                {
                    // Process.Start can return null when no new process is started, for example
                    // when an existing process is reused.
                    Process process = Process.Start(_psi);
                    if (_waitUntilExit)
                    {
                        // This loop busy-waits without sleeping until the process exits, so it
                        // keeps the worker thread occupied for the whole run.
                        while (!process.HasExited)
                        {
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(_arguments))
                {
                    Process.Start(_fileName, _arguments);
                }
                else
                {
                    Process.Start(_fileName);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are caught on this thread because an unhandled exception on a
                // background thread would end the whole process.
                Notification.MessageBox(ex.Message);
            }
        }
        /// <summary>
        /// Sets the file to start
        /// </summary>
        /// <param name="fileName">the file to start</param>
        /// <param name="arguments">the agruments to pass along with it</param>
        public void SetData(string fileName, string arguments)
        {
            _fileName = fileName;
            _arguments = arguments;
        }

        public void SetData(ProcessStartInfo psi, bool waitUntilExit)
        {
            _psi = psi;
            _waitUntilExit = waitUntilExit;
        }
    }
}
