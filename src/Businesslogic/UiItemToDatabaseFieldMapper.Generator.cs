/*
 * Builds C# source text that maps screen item UIDs to database field aliases by opening real forms
 * in the running client. For each hard-coded menu UID, GetData activates the menu and reads the
 * form that opens. It then asks the client's resource data for each item's alias and renders the
 * collected pairs as a dictionary initializer plus a data.Add line keyed by the form's table.
 * GenerateDataForNewVersionOfGetInformationMethod joins these blocks in call order.
 */
using SBO.ID;
using SBO.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SBO.Businesslogic
{
    public static partial class UiItemToDatabaseFieldMapper
    {
        /// <summary>
        /// Needs a connected client in which every listed menu can be opened; nothing here closes
        /// the forms that these calls open.
        /// </summary>
        public static string GenerateDataForNewVersionOfGetInformationMethod()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(GetData("2055").ToString());
            sb.Append(GetData("2051").ToString());
            sb.Append(GetData("2071").ToString());
            sb.Append(GetData("2053").ToString());
            sb.Append(GetData("2050").ToString());
            sb.Append(GetData("2049").ToString());
            sb.Append(GetData("2052").ToString());
            sb.Append(GetData("2218").ToString());
            sb.Append(GetData("2309").ToString());
            sb.Append(GetData("2317").ToString());
            sb.Append(GetData("2306").ToString());
            sb.Append(GetData("2474").ToString());
            sb.Append(GetData("2307").ToString());
            sb.Append(GetData("2308").ToString());
            sb.Append(GetData("2305").ToString());
            sb.Append(GetData("39698").ToString());
            sb.Append(GetData("39724").ToString());
            sb.Append(GetData("2561").ToString());
            sb.Append(GetData("2563").ToString());
            sb.Append(GetData("3587").ToString());
            sb.Append(GetData("3591").ToString());
            sb.Append(GetData("3585").ToString());
            sb.Append(GetData("3589").ToString());
            sb.Append(GetData("2566").ToString());
            sb.Append(GetData("2817").ToString());
            sb.Append(GetData("2818").ToString());
            sb.Append(GetData("3073").ToString());
            sb.Append(GetData("16642").ToString());
            sb.Append(GetData("4369").ToString());
            sb.Append(GetData("4353").ToString());
            sb.Append(GetData("3079").ToString());
            sb.Append(GetData("3078").ToString());
            sb.Append(GetData("3080").ToString());
            sb.Append(GetData("3088").ToString());
            sb.Append(GetData("1540").ToString());
            sb.Append(GetData("3590").ToString());
            
            return sb.ToString();
        }

        

        private static StringBuilder GetData(string menuUid)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            // The menu must be activated before ActiveForm is read, because the form whose items
            // get mapped is whichever one this menu just opened.
            B1MenuItem.ActivateMenuItem(menuUid);
            B1Form f = B1Form.ActiveForm;
            string formType = f.TypeEx;
            SAPbouiCOM.ResourceData data = Connection.SboApplication.ResourceData;
            SAPbouiCOM.FormInfo info = data.GetFormInfo(formType);

            UI.FormItemCollections.ItemCollection items = f.Items;
            

            // Items whose UID or alias lookup throws are skipped silently, as are items with an
            // empty alias; a repeated UID keeps its first alias.
            for (int i = 0; i < items.Count; i++)
            {
                try
                {
                    string itemUid = items[i].UniqueID;
                    string alias = info.GetItemInfo(itemUid, "-1").Alias;
                    if (!string.IsNullOrEmpty(alias) && !fields.ContainsKey(itemUid))
                    {
                        fields.Add(itemUid, alias);
                    }
                }
                catch { }
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("#region Map{0} - {1}", f.TypeEx, f.Title);
            sb.Append(Environment.NewLine);
            // The output names the variable after the form type, e.g. form type X1 gives "var
            // fieldMapX1 = new Dictionary<string, string>", followed by one line per item such as
            // {"I1".ToUpperInvariant(), "A1"},.
            sb.AppendFormat("var fieldMap{0} = new Dictionary<string, string>", formType);
            sb.Append(Environment.NewLine);
            sb.Append("\t\t\t\t{");
            sb.Append(Environment.NewLine);
            foreach (var item in fields)
            {
                sb.Append("\t\t\t\t\t{\"" + item.Key + "\".ToUpperInvariant(), \"" + item.Value + "\"}," + Environment.NewLine);
            }
            sb.Append("\t\t\t\t};");
            sb.Append(Environment.NewLine);
            // The emitted code keys the map by whatever Table.GetFromFormType returns for this
            // form type, upper-cased when the generated code runs.
            sb.AppendFormat("\t\t\tdata.Add(\"{0}\".ToUpperInvariant(), fieldMap{1});",Table.GetFromFormType(formType) ,formType);
            sb.Append(Environment.NewLine);
            sb.AppendFormat("#endregion" + Environment.NewLine + Environment.NewLine);
            return sb;
        }

    }
}
