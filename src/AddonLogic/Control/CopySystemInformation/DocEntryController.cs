/*
 * Reads the DocEntry of the document shown on a form. It also keeps a static last-pressed value
 * that ResetLastPressed clears.
 */
using System;
using System.Collections.Generic;
using SBO.ID;
using SBO.UI;

namespace SBO.AddonLogic.Control.CopySystemInformation
{
    internal class DocEntryController
    {
        internal static int? LastPressedDocEntry { get; set; }

        internal int? GetDocEntryFromForm(B1Form eventForm)
        {
            // Form types accepted besides sales and purchase documents, matched by exact string
            // comparison against TypeEx.
            List<string> otherDocTypes = new List<string>() {"65211", "65213", "65214", "170", "426", "720", "721", "940", "1250000940", "60110"};
            if (FormType.IsSalesOrPurchaseDocument(eventForm.TypeEx) || otherDocTypes.Contains(eventForm.TypeEx))
            {
                var table = Table.GetFromFormType(eventForm.TypeEx);
                if (!string.IsNullOrEmpty(table))
                {
                    try
                    {
                        // Any exception from the data source lookup or the read yields null rather
                        // than propagating.
                        return eventForm.DBDatasources[table].GetValueAsInteger("DocEntry");
                    }
                    catch
                    {
                        return null;
                    }

                }
            }

            return null;
        }

        internal static void ResetLastPressed()
        {
            LastPressedDocEntry = null;
        }
    }
}
