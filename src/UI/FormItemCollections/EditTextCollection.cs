/*
 * Adds SAP Business One single-line edit items and multi-line text areas to a wrapped form, and
 * returns each one wrapped in a B1EditText. Every creation path starts with the base CreateItem,
 * which is given a pane level in the AddToPane variants. Each path then sets the description and,
 * depending on the overload, a width, a height, scrollbars, and a data binding. A binding goes
 * either to a user data source, when the table argument is empty, or to a table and field. Most
 * binding failures are rethrown as a plain Exception that keeps only the inner message.
 */
using System;
using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections {

    /// <summary>
    /// Depends on the base ItemCollection for CreateItem, GetItem and InnerB1Form, which tie every
    /// item created here to one form.
    /// </summary>
    public class EditTextCollection : ItemCollection {

        #region Constructors

        /// <summary>
        /// The form handed to the base is the one that all created items and all indexer lookups
        /// use.
        /// </summary>
        public EditTextCollection(B1Form innerB1Form)
            : base(innerB1Form) {
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Base overload that the other Add overloads build on. An it_EDIT item is a single-line
        /// edit, and only its description is set here.
        /// </summary>
        public B1EditText Add(string itemUid, string description) {
            Item innerItem = this.CreateItem(itemUid, BoFormItemTypes.it_EDIT);

            innerItem.Description = description;

            return new B1EditText(innerItem, this.InnerB1Form);
        }

        /// <summary>
        /// The width is applied after creation, through the wrapper's Width property rather than on
        /// the raw Item.
        /// </summary>
        public B1EditText Add(string itemUid, string description, int width) {
            B1EditText formItem = this.Add(itemUid, description);
            formItem.Width = width;
            return formItem;
        }

        /// <summary>
        /// Passing an empty table name to SetBound binds the item to the user data source udsUid.
        /// If binding fails, the original exception is not attached, so only its message text
        /// survives in the new one.
        /// </summary>
        public B1EditText Add(string itemUid, string description, string udsUid) {
            B1EditText formItem = this.Add(itemUid, description);

            try {
                formItem.InnerEditText.DataBind.SetBound(true, string.Empty, udsUid);
            } catch (Exception ex) {
                throw new Exception("Binding to UDS with UID: " + udsUid + " failed - " + ex.Message);
            }

            return formItem;
        }

        /// <summary>
        /// The width is set before binding. If binding then throws, the created item stays on the
        /// form with its width already applied.
        /// </summary>
        public B1EditText Add(string itemUid, string description, string udsUid, int width) {
            B1EditText formItem = this.Add(itemUid, description);
            formItem.Width = width;

            try {
                formItem.InnerEditText.DataBind.SetBound(true, string.Empty, udsUid);
            } catch (Exception ex) {
                throw new Exception("Binding to UDS with UID: " + udsUid + " failed - " + ex.Message);
            }

            return formItem;
        }

        public B1EditText Add(string itemUid, string description, string table, string field) {
            B1EditText formItem = this.Add(itemUid, description);

            try {
                if (!String.IsNullOrWhiteSpace(table) && !String.IsNullOrWhiteSpace(field)) {
                    formItem.InnerEditText.DataBind.SetBound(true, table, field);
                }
            } catch (Exception ex) {
                throw new Exception(String.Format("Binding to table: {0} with field: {1} failed (Remember that userdefined tables must be referenced with its '@') - {2}", table, field, ex.Message));
            }

            return formItem;
        }

        public B1EditText Add(string itemUid, string description, string table, string field, int width) {
            // Delegating here keeps the skip-on-blank rule, so the width is applied even when no
            // binding happens.
            B1EditText formItem = this.Add(itemUid, description, table, field);
            formItem.Width = width;
            return formItem;
        }

        public B1EditText AddTextArea(string itemUid, string description, string table, string field, int width, int height, bool scrollbar) {
            // it_EXTEDIT creates a multi-line field, and its size is set on the Item directly. The
            // cast of Specific gives the EditText that binding and scrollbars need.
            Item innerItem = this.CreateItem(itemUid, BoFormItemTypes.it_EXTEDIT);

            innerItem.Description = description;
            innerItem.Width = width;
            innerItem.Height = height;

            EditText innerEditText = (EditText)innerItem.Specific;

            try {
                if (!String.IsNullOrWhiteSpace(table) && !String.IsNullOrWhiteSpace(field)) {
                    innerEditText.DataBind.SetBound(true, table, field);
                }
            } catch (Exception ex) {
                throw new Exception(String.Format("Binding to table: {0} with field: {1} failed (Remember that userdefined tables must be referenced with its '@' and added as an dbdatasource to the form) - {2}", table, field, ex.Message));
            }

            // Only two outcomes are possible: true gives a vertical scrollbar and false gives
            // none. There is no horizontal option.
            innerEditText.ScrollBars = (true == scrollbar) ? BoScrollBars.sb_Vertical : BoScrollBars.sb_None;

            return new B1EditText(innerItem, this.InnerB1Form);
        }

        /// <summary>
        /// Unlike the table overload, a binding failure here propagates unwrapped, and scrollbar
        /// defaults to true.
        /// </summary>
        public B1EditText AddTextArea(string itemUid, string description, string udsUid, int width, int height, bool scrollbar = true) {
            Item innerItem = this.CreateItem(itemUid, BoFormItemTypes.it_EXTEDIT);

            innerItem.Description = description;
            innerItem.Width = width;
            innerItem.Height = height;

            EditText innerEditText = (EditText)innerItem.Specific;

            innerEditText.DataBind.SetBound(true, string.Empty, udsUid);
            innerEditText.ScrollBars = (true == scrollbar) ? BoScrollBars.sb_Vertical : BoScrollBars.sb_None;

            return new B1EditText(innerItem, this.InnerB1Form);
        }

        #endregion Methods

        #region Indexers

        /// <summary>
        /// Hides the base indexer with a typed one. Each read wraps a fresh GetItem result, so two
        /// reads of the same UID return separate B1EditText objects.
        /// </summary>
        public new B1EditText this[string itemUid] {
            get {
                return new B1EditText(this.GetItem(itemUid), this.InnerB1Form);
            }
        }

        #endregion Indexers
        /// <summary>
        /// Identical to the basic Add, except that panelevel goes to CreateItem so the item belongs
        /// to that pane.
        /// </summary>
        public B1EditText AddToPane(int panelevel, string itemUid, string description) {
            Item innerItem = this.CreateItem(itemUid, BoFormItemTypes.it_EDIT, panelevel);

            innerItem.Description = description;

            return new B1EditText(innerItem, this.InnerB1Form);
        }

        public B1EditText AddToPane(int panelevel, string itemUid, string description, int width) {
            B1EditText formItem = this.AddToPane(panelevel, itemUid, description);
            formItem.Width = width;
            return formItem;
        }

        /// <summary>
        /// Error handling matches Add with a UDS, and the message is built with string.Format
        /// instead of concatenation.
        /// </summary>
        public B1EditText AddToPane(int panelevel, string itemUid, string description, string udsUid) {
            B1EditText formItem = this.AddToPane(panelevel, itemUid, description);

            try {
                formItem.InnerEditText.DataBind.SetBound(true, string.Empty, udsUid);
            } catch (Exception ex) {
                throw new Exception(string.Format("Binding to UDS with UID: {0} failed - {1}", udsUid, ex.Message));
            }

            return formItem;
        }

        /// <summary>
        /// As in the non-pane version, the width is applied before binding is attempted.
        /// </summary>
        public B1EditText AddToPane(int panelevel, string itemUid, string description, string udsUid, int width) {
            B1EditText formItem = this.AddToPane(panelevel, itemUid, description);
            formItem.Width = width;

            try {
                formItem.InnerEditText.DataBind.SetBound(true, string.Empty, udsUid);
            } catch (Exception ex) {
                throw new Exception(string.Format("Binding to UDS with UID: {0} failed - {1}", udsUid, ex.Message));
            }

            return formItem;
        }

        /// <summary>
        /// A blank table or field leaves the item unbound, as in the matching Add overload.
        /// </summary>
        public B1EditText AddToPane(int panelevel, string itemUid, string description, string table, string field) {
            B1EditText formItem = this.AddToPane(panelevel, itemUid, description);

            try {
                if (!String.IsNullOrWhiteSpace(table) && !String.IsNullOrWhiteSpace(field)) {
                    formItem.InnerEditText.DataBind.SetBound(true, table, field);
                }
            } catch (Exception ex) {
                throw new Exception(String.Format("Binding to table: {0} with field: {1} failed (Remember that userdefined tables must be referenced with its '@') - {2}", table, field, ex.Message));
            }

            return formItem;
        }

        public B1EditText AddToPane(int panelevel, string itemUid, string description, string table, string field, int width) {
            // Going through the pane table overload keeps both the pane level and the
            // skip-on-blank binding rule.
            B1EditText formItem = this.AddToPane(panelevel, itemUid, description, table, field);
            formItem.Width = width;
            return formItem;
        }
        /// <summary>
        /// Mirrors AddTextArea with a table binding, with panelevel added to CreateItem.
        /// </summary>
        public B1EditText AddTextAreaToPane(int panelevel, string itemUid, string description, string table, string field, int width, int height, bool scrollbar) {
            Item innerItem = this.CreateItem(itemUid, BoFormItemTypes.it_EXTEDIT, panelevel);

            innerItem.Description = description;
            innerItem.Width = width;
            innerItem.Height = height;

            EditText innerEditText = (EditText)innerItem.Specific;

            try {
                if (!String.IsNullOrWhiteSpace(table) && !String.IsNullOrWhiteSpace(field)) {
                    innerEditText.DataBind.SetBound(true, table, field);
                }
            } catch (Exception ex) {
                throw new Exception(String.Format("Binding to table: {0} with field: {1} failed (Remember that userdefined tables must be referenced with its '@') - {2}", table, field, ex.Message));
            }

            innerEditText.ScrollBars = (true == scrollbar) ? BoScrollBars.sb_Vertical : BoScrollBars.sb_None;

            return new B1EditText(innerItem, this.InnerB1Form);
        }

        /// <summary>
        /// Here scrollbar has no default value, and a UDS binding failure propagates without being
        /// wrapped.
        /// </summary>
        public B1EditText AddTextAreaToPane(int panelevel, string itemUid, string description, string udsUid, int width, int height, bool scrollbar) {
            Item innerItem = this.CreateItem(itemUid, BoFormItemTypes.it_EXTEDIT, panelevel);

            innerItem.Description = description;
            innerItem.Width = width;
            innerItem.Height = height;

            EditText innerEditText = (EditText)innerItem.Specific;

            innerEditText.DataBind.SetBound(true, string.Empty, udsUid);
            innerEditText.ScrollBars = (true == scrollbar) ? BoScrollBars.sb_Vertical : BoScrollBars.sb_None;

            return new B1EditText(innerItem, this.InnerB1Form);
        }
    }
}
