using System;
using System.Collections.Generic;
using SBO.AddonLogic.LRF;
using SBO.AddonLogic.Model;
using SBO.DataAccess;
using SBO.DI.External.Control;

namespace SBO.AddonLogic.Control
{
    /// <summary>
    /// Reads and writes the remote access fields U_BOY_SBO_USER, U_BOY_SBO_PASS and U_BOY_SBO_ROLE
    /// that the add-on creates on the employee table OHEM.
    /// </summary>
    internal static class EmployeeRemoteAccessController
    {
        /// <summary>
        /// The password comes back as stored, that is encrypted; the form only shows whether one is
        /// set. An unknown employee gives empty values and the normal role.
        /// </summary>
        internal static EmployeeRemoteAccess GetEmployeeData(int employeeId)
        {
            var command = new DataLayerCommand("SELECT U_BOY_SBO_USER, U_BOY_SBO_PASS, U_BOY_SBO_ROLE FROM OHEM WHERE empID = @EmployeeId");
            command.AddParameter("@EmployeeId", employeeId);

            using (var record = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecord(command))
            {
                if (!record.HasRow)
                {
                    return new EmployeeRemoteAccess(string.Empty, string.Empty, EmployeeRemoterAccessRole.Normal);
                }

                return new EmployeeRemoteAccess(
                    record.GetValueAsString("U_BOY_SBO_USER"),
                    record.GetValueAsString("U_BOY_SBO_PASS"),
                    (EmployeeRemoterAccessRole)record.GetValueAsInteger("U_BOY_SBO_ROLE"));
            }
        }

        /// <summary>
        /// The password is stored encrypted, as the field's description says.
        /// </summary>
        internal static void UpdateEmployeeData(int employeeId, EmployeeRemoteAccess employeeRemoteAccess)
        {
            var command = new DataLayerCommand("UPDATE OHEM SET U_BOY_SBO_USER = @User, U_BOY_SBO_PASS = @Pass, U_BOY_SBO_ROLE = @Role WHERE empID = @EmployeeId");
            command.AddParameter("@User", employeeRemoteAccess.User);
            command.AddParameter("@Pass", EncryptionController.Encrypt(employeeRemoteAccess.Pass, EncryptionController.EncryptPassword));
            command.AddParameter("@Role", Convert.ToInt32(employeeRemoteAccess.Role));
            command.AddParameter("@EmployeeId", employeeId);

            DataLayerHelper.GetBestPossibleDataLayerInstance().ExecuteCommand(command);
        }

        /// <summary>
        /// One entry per role; the combo box stores the role's integer value.
        /// </summary>
        internal static Dictionary<Enum, string> GetRolesAsValidValues()
        {
            return new Dictionary<Enum, string>
            {
                { EmployeeRemoterAccessRole.Normal, SboTranslation.Normal },
                { EmployeeRemoterAccessRole.Administrator, EmployeeRemoterAccessRole.Administrator.ToString() }
            };
        }
    }
}
