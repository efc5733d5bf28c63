/*
 * Checks how the licence check treats modules: a module that asks for its own licence check, and
 * whether every module is told the outcome through PostLicenseCheck. A second test checks that the
 * failure form reports no missing internet connection when the connectivity host answers.
 */
using System.Linq;
using SBO.AddonLogic;
using SBO.AddonLogic.Control;
using SBO.AddonLogic.View;
using SBO.Tests.Support;
using SBO.UI;
using Xunit;

namespace SBO.Tests.AddonLogic
{
    /// <summary>The status of a component module and the connectivity check of the licence check.</summary>
    [Collection(AddonCollection.Name)]
    public class LicenseStatusTests
    {
        [Fact]
        public void AComponentModuleLeavesTheLicencesReasonAndEveryModuleGetsPostLicenseCheck()
        {
            // The component module asks for a check under its own product identifier, while the
            // last module does not. Both are appended to the module list and removed in the
            // finally block, so other tests keep the original list.
            var component = new LicenseStatusModule(Addon.AddonData) { ModuleLicenseCheck = true, ModuleProductIdentifier = "T15_COMPONENT" };
            var last = new LicenseStatusModule(Addon.AddonData);
            Addon.AddonModules.Add(component);
            Addon.AddonModules.Add(last);
            try
            {
                Addon.LicenseSystemCheck()?.Invoke();
            }
            finally
            {
                Addon.AddonModules.Remove(component);
                Addon.AddonModules.Remove(last);
            }

            var failed = Client.LastForm(LicenseCheckFailedForm.FormType);
            var reason = new B1Form(failed.UniqueID).UserDatasources["BOY_U1"].ValueAsString;
            // The component's failure must not replace the add-on licence's reason on the failure
            // form. The component itself is told NotValid, while other modules get the add-on's
            // status converted by ConvertSboLicenseStatus.
            Assert.DoesNotContain("out of the range", reason);
            Assert.Equal(Addon.License.InvalidReasonText, reason);
            Assert.Equal(Status.NotValid, component.LicenseStatus);
            Assert.Equal(LicenseChecker.ConvertSboLicenseStatus(Addon.License.Status), last.LicenseStatus);
        }

        [Fact]
        public void TheFailureFormFindsTheConnectivityHostOfTheSetting()
        {
            // The fixture points the setting at this machine, which answers.
            Addon.LicenseSystemCheck()?.Invoke();

            var solutions = new B1Form(Client.LastForm(LicenseCheckFailedForm.FormType).UniqueID).DataTables["BOY_D1"];
            // BOY_D1 lists the suggested solutions in column BOY_D1A, and none of them may start
            // with the no-internet text.
            Assert.DoesNotContain(Enumerable.Range(0, solutions.Rows.Count), row => solutions.GetValueAsString("BOY_D1A", row).StartsWith("No internet detected"));
        }

        /// <summary>
        /// LicenseStatus stays null until PostLicenseCheck runs, so a set value also proves the
        /// call reached this module.
        /// </summary>
        private sealed class LicenseStatusModule : ModuleAdapter
        {
            public Status? LicenseStatus;

            public LicenseStatusModule(AddonData addonData) : base(addonData)
            {
            }

            public override AddonEventFilter SetupEventFilter()
            {
                return new AddonEventFilter();
            }

            public override void PostLicenseCheck(Status licenseStatus)
            {
                LicenseStatus = licenseStatus;
            }
        }
    }
}
