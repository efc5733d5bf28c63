/*
 * Enumerates demo activation outcomes: 0 unknown, 1 success, and three refusal reasons numbered 97
 * to 99.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using SAPbouiCOM;
using SBO.Businesslogic;
using SBO.DI;
using SBO.Logging;
using SBO.UI;

namespace SBO.AddonLogic
{
    public enum DemoActivationResult
    {
        Unknown = 0,
        Success = 1,

        UnknownComponent = 97,
        ComponentAllreadyHaveALicense = 98,
        NoParentLicense = 99,
    }
}
