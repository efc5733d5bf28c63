/*
 * Reports whether the current process is 64-bit by checking that a pointer is 8 bytes wide.
 */
using System;

namespace SBO.Enviroment
{
    public static class AddonProcess
    {
        public static bool Is64BitProcess
        {
            get
            {
                if (IntPtr.Size == 8)
                {
                    return true;
                }

                return false;
            }
        }
    }
}
