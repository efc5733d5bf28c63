using SBO.DI;
using SAPbobsCOM;
using System;

namespace SBO.Businesslogic
{
    /// <summary>Low-level functions for internal messages</summary>
    public static class InternalMessages
    {
        /// <summary>
        /// Send an internal message
        /// </summary>
        /// <param name="toUser">Username of the user to send internal message to.</param>
        /// <param name="subject">Subject of internal message.</param>
        /// <param name="message">The internal message content.</param>
        /// <param name="priority">Message priority (low normal high).</param>
        public static void SendInternalMessage(string toUser, string subject, string message, BoMsgPriorities priority)
        {
            Messages internalMessage = (Messages)Connection.SboCompany.GetBusinessObject(BoObjectTypes.oInternalMessages);
            internalMessage.Subject = subject;
            internalMessage.MessageText = message;
            internalMessage.Priority = priority;
            // One recipient is staged and then committed to the list with Recipients.Add before
            // the message itself is added.
            internalMessage.Recipients.UserCode = toUser;
            internalMessage.Recipients.SendInternal = BoYesNoEnum.tYES;
            internalMessage.Recipients.Add();

            int code;
            // A nonzero code from Add means failure, and the DI error description is raised as an
            // exception.
            code = internalMessage.Add();
            if (code != 0)
            {
                GetLastError error = new GetLastError();
                throw new Exception(error.Description);
            }
            // A collection is forced after each send to release the COM business object.
            GC.Collect();
        }

        /// <summary>
        /// Send an internal message, inwith you send related to data. 
        /// In this way a clickAble (in SAP B1UI) is placed in the messagelayout,
        /// that in SAP B1UI can be clicked to take you to e.g., Business partner master-date 
        /// </summary>
        /// <param name="toUser">UserCode of the user to send internal message to.</param>
        /// <param name="subject">Subject of internal message.</param>
        /// <param name="message">The internal message content.</param>
        /// <param name="priority">Message priority (not applied).</param>
        /// <param name="relatedObjectType">BoObjectTypes This must be the BoObjectTypes representing the object to which message data columns will be related.</param>
        /// <param name="relatedObjectCode">The related object key.</param>
        public static void SendInternalMessage(string toUser, string subject, string message, BoMsgPriorities priority, BoObjectTypes relatedObjectType,
            string relatedObjectCode)
        {
            // The priority argument is never applied in this overload.
            Messages internalMessage = (Messages)Connection.SboCompany.GetBusinessObject(BoObjectTypes.oInternalMessages);
            internalMessage.Subject = subject;
            internalMessage.MessageText = message;

            internalMessage.Recipients.UserCode = toUser;
            internalMessage.Recipients.SendInternal = BoYesNoEnum.tYES;
            internalMessage.Recipients.Add();

            //Set data
            switch (relatedObjectType)
            {
                case BoObjectTypes.oBusinessPartners:
                    // The key is looked up to show the object name as the link text of the data
                    // column.
                    SAPbobsCOM.BusinessPartners bp = SBO.DI.B1BusinessObjects.BusinessPartners.GetByKey(relatedObjectCode);
                    internalMessage.AddDataColumn("Businesspartner", bp.CardName, relatedObjectType, relatedObjectCode);
                    break;
                case BoObjectTypes.oItems:
                    SAPbobsCOM.Items item = SBO.DI.B1BusinessObjects.Items.GetByKey(relatedObjectCode);
                    internalMessage.AddDataColumn("Item", item.ItemName, relatedObjectType, relatedObjectCode);
                    break;
                default:
                    throw new Exception("The business-object-type was not supported by this method yet");
            }

            int code;
            code = internalMessage.Add();
            if (code != 0)
            {
                GetLastError error = new GetLastError();
                throw new Exception(error.Description);
            }
            GC.Collect();
        }
    }
}
