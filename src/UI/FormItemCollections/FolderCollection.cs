/*
 * Builds SAP Business One folder (tab) items on a form and returns them wrapped as B1Folder, or as
 * a B1Rectangle for a whole tab strip. Add and AddToPane create one folder and can group it with
 * an existing one. The range methods create a row of folders, either from TabNames or from a keyed
 * dictionary. Each of those folders is bound to its own user data source and grouped with its
 * siblings. A rectangle named by the bare itemUid is then placed under the strip as the frame of
 * the tab area. A pane level of -1 leaves the pane range of the range folders unset.
 */
using System;
using System.Collections.Generic;
using SBO.AddonLogic;
using SBO.UI.FormItems;
using SAPbouiCOM;
using SBO.UI.Collections;
using Item = SAPbouiCOM.Item;

namespace SBO.UI.FormItemCollections
{
    public class FolderCollection : ItemCollection
    {
        public FolderCollection(B1Form innerB1Form)
            : base(innerB1Form) {}

        public B1Folder Add(string itemUid, string caption, string groupWithitemUid)
        {
            var newItem = CreateItem(itemUid, BoFormItemTypes.it_FOLDER);

            // With AffectsFormMode off, selecting this tab does not change the form's mode.
            newItem.AffectsFormMode = false;

            var newFolder = ((Folder)(newItem.Specific));
            newFolder.Caption = LanguageHandler.PrepareCaption(caption);

            // An empty groupWithitemUid leaves the folder ungrouped. Any other value, including
            // null, goes to GroupWith.
            if (groupWithitemUid != string.Empty)
            {
                newFolder.GroupWith(groupWithitemUid);
            }

            return new B1Folder(newItem, InnerB1Form);
        }

        public B1Rectangle AddRange(string itemUid, TabNames tabNames, int width, int height, int left, int top)
        {
            return AddRangeToPane(-1, itemUid, tabNames, width, height, left, top);
        }

        public B1Rectangle AddRangeEx(string itemUid, Dictionary<int, string> tabs, int width, int height, int left, int top)
        {
            return AddRangeToPaneEx(-1, itemUid, tabs, width, height, left, top);
        }

        /// <summary>
        /// Unlike Add, this adds the item straight through the form's Items, sets the default font
        /// dimensions itself, limits the folder to one pane and always calls GroupWith.
        /// </summary>
        public B1Folder AddToPane(int panelevel, string itemUid, string caption, string groupWithitemUid)
        {
            var newItem = InnerB1Form.InnerForm.Items.Add(itemUid, BoFormItemTypes.it_FOLDER);
            FontSizeFixer.SetDefaultFontSize10Dimensions(newItem);

            newItem.FromPane = panelevel;
            newItem.ToPane = panelevel;

            newItem.AffectsFormMode = false;

            var newFolder = ((Folder)(newItem.Specific));
            newFolder.Caption = LanguageHandler.PrepareCaption(caption);
            newFolder.GroupWith(groupWithitemUid);

            return new B1Folder(newItem, InnerB1Form);
        }

        public B1Rectangle AddRangeToPane(int panelevel, string itemUid, TabNames tabNames, int width, int height, int left, int top)
        {
            // The length check runs before anything is added, so a uid over 7 characters throws
            // and leaves the form unchanged.
            if (itemUid.Length > 7)
                throw new UidToLongException(itemUid, 7, this);

            var uds = InnerB1Form.InnerForm.DataSources.UserDataSources;
            var items = InnerB1Form.InnerFormItems;

            for (var i = 0; i < tabNames.Count; i++)
            {
                // For itemUid "tabs" and three names this creates folders tabs_0, tabs_1 and
                // tabs_2, bound to the one-character data sources tabs_U0, tabs_U1 and tabs_U2.
                uds.Add(itemUid + "_U" + i, BoDataType.dt_SHORT_TEXT, 1);
                var newItem = items.Add(itemUid + "_" + i, BoFormItemTypes.it_FOLDER);
                FontSizeFixer.SetDefaultFontSize10Dimensions(newItem);

                // Every folder gets the same Top, Left and Width, and no horizontal offset is
                // computed here.
                newItem.Top = top;
                newItem.Left = left;
                newItem.Width = width;
                if (panelevel != -1)
                {
                    newItem.ToPane = panelevel;
                    newItem.FromPane = panelevel;
                }
                newItem.AffectsFormMode = false;
                var newFolder = ((Folder)(newItem.Specific));
                newFolder.Caption = LanguageHandler.PrepareCaption(tabNames[i]);

                try
                {
                    newFolder.DataBind.SetBound(true, string.Empty, itemUid + "_U" + i);
                }
                catch (Exception e)
                {
                    throw new Exception(string.Format("Binding to UDS with UID: {0}_U{1} failed - {2}", itemUid, i, e.Message));
                }

                // Each folder after the first groups with the one before it, so the folders form a
                // chain through index i - 1.
                if (i != 0)
                {
                    newFolder.GroupWith(itemUid + "_" + Convert.ToString(i - 1));
                }
            }

            // The rectangle is added before the lookups below, so it already exists on the form if
            // those lookups fail.
            var templateItem = items.Add(itemUid, BoFormItemTypes.it_RECTANGLE);
            templateItem.Width = width;
            templateItem.Height = height;

            try
            {
                // The frame is placed from the second folder, "_1", so its top overlaps that tab's
                // bottom edge by one pixel. With fewer than two tab names no "_1" item exists, and
                // the lookup ends in the catch below.
                var singleItem1 = items.Item(itemUid + "_1");
                var templateItem2 = items.Item(itemUid);
                templateItem2.Left = singleItem1.Left;
                templateItem2.Top = singleItem1.Top + singleItem1.Height - 1;

                return new B1Rectangle(templateItem, InnerB1Form);
            }
            catch (Exception exc)
            {
                throw new Exception(string.Format("Could not find Item with itemUid: \"{0}\" on Form: {1} ({2}) [EX: {3}]", new object[] { itemUid, InnerB1Form.TypeEx, InnerB1Form.Title, exc.Message }));
            }
        }

        public B1Rectangle AddRangeToPaneEx(int panelevel, string itemUid, Dictionary<int, string> tabs, int width, int height, int left, int top)
        {
            // The limit here is 6 characters, one less than in AddRangeToPane.
            if (itemUid.Length > 6)
                throw new UidToLongException(itemUid, 6, this);

            Item firstItem = null;

            // Integer division spreads the width over the tabs. For example, 300 over 4 tabs gives
            // 75 each, at left, left+75, left+150 and left+225. A width of 310 also gives 77 each,
            // so two pixels go unused. An empty dictionary throws DivideByZeroException here.
            var singleWidth = width / tabs.Count;
            var sumWidth = 0;
            var uds = InnerB1Form.InnerForm.DataSources.UserDataSources;

            foreach (var key in tabs.Keys)
            {
                // Each data source here holds 10 characters, and the folder and source names use
                // the dictionary key rather than a running index.
                uds.Add(itemUid + "_U" + key, BoDataType.dt_SHORT_TEXT, 10);
                var newItem = CreateItem(itemUid + "_" + key, BoFormItemTypes.it_FOLDER);

                newItem.Top = top;
                newItem.Left = (left) + sumWidth;
                sumWidth = sumWidth + singleWidth;
                newItem.Width = singleWidth;
                if (panelevel != -1)
                {
                    newItem.ToPane = panelevel;
                    newItem.FromPane = panelevel;
                }
                newItem.AffectsFormMode = false;
                var newFolder = ((Folder)(newItem.Specific));
                newFolder.Caption = LanguageHandler.PrepareCaption(tabs[key]);

                try
                {
                    newFolder.DataBind.SetBound(true, "", itemUid + "_U" + key);
                }
                catch (Exception e)
                {
                    throw new Exception("Binding to UDS with UID: " + itemUid + "_U" + key + " failed - " + e.Message);
                }

                // The first folder created anchors the group, and every later folder groups with
                // it directly.
                if (firstItem == null)
                {
                    firstItem = newItem;
                }
                else
                {
                    newFolder.GroupWith(firstItem.UniqueID);
                }
            }

            if (firstItem != null)
            {
                firstItem.Left = left;
                var rectangle = InnerB1Form.InnerFormItems.Add(itemUid, BoFormItemTypes.it_RECTANGLE);
                rectangle.Width = width;
                rectangle.Height = height;

                rectangle.Left = firstItem.Left;
                // The frame sits under the first folder and overlaps its bottom edge by one pixel.
                rectangle.Top = firstItem.Top + firstItem.Height - 1;

                return new B1Rectangle(rectangle, InnerB1Form);
            }
            return null;
        }

        /// <summary>
        /// Wraps whatever item has this uid, and its type is not checked here.
        /// </summary>
        public B1Folder this[string itemUid]
        {
            get { return new B1Folder(GetItem(itemUid), InnerB1Form); }
        }
    }
}
