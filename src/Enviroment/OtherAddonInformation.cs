/*
 * Checks once per process whether either of two named processes is running and caches the answer
 * in a nullable static flag.
 */
using SBO.AddonLogic.Control;

namespace SBO.Enviroment
{
    public static class OtherAddonInformation
    {
        private static bool? _isSapInterCompanyAddonRunning;
        
        public static bool IsSapInterCompanyAddonRunning()
        {
            // The process count runs only while the flag has no value. After that the cached
            // answer is returned even if those processes later start or stop.
            if (_isSapInterCompanyAddonRunning.HasValue == false)
            {
                var interCompanyProcessesCountPre = ProcessController.GetNumberofProcessesRunning("CTX_IC_InterCompany");
                var interCompanyProcessesCountNew = ProcessController.GetNumberofProcessesRunning("IntegrationSolutionsAddon.exe");

                if (interCompanyProcessesCountPre != 0)
                {
                    _isSapInterCompanyAddonRunning = true;
                }
                else if (interCompanyProcessesCountNew != 0)
                {
                    _isSapInterCompanyAddonRunning = true;
                }
                else
                {
                    _isSapInterCompanyAddonRunning = false;
                }
            }

            return _isSapInterCompanyAddonRunning.Value;
        }
    }
}
