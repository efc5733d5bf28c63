/*
 * Defines the exception types raised for UI and DI connection loss, missing forms, items, menus
 * and data sources, auto-numbering preconditions, and failures when creating or removing
 * user-defined fields, tables, keys and objects. Each type only builds a message from its
 * arguments and passes it to Exception, often naming the form by type and title. Only
 * UiConnectionException and ItemException keep an inner exception. Constructors that read
 * properties of their form argument throw NullReferenceException for a null form while building
 * the message.
 */
namespace SBO
{
    using System;

    /// <summary>
    /// Internal, so only this assembly can throw it or catch it by type; the underlying error is
    /// kept as InnerException.
    /// </summary>
    internal class UiConnectionException : Exception
    {
        public UiConnectionException(string error, Exception ex)
            : base(error, ex)
        {
        }
    }

    /// <summary>
    /// Carries only a message; no inner exception is kept.
    /// </summary>
    public class DiConnectionException : Exception
    {
        public DiConnectionException(string error)
           : base(error)
        {
        }
    }

    /// <summary>
    /// Fixed message with no arguments, so callers tell it apart by type rather than by text.
    /// </summary>
    public class NotConnectedToUiException : Exception
    {
        public NotConnectedToUiException()
            : base("No connected to UI")
        {
        }
    }

    public class NotConnectedToDiException : Exception
    {
        public NotConnectedToDiException()
            : base("No connected to DI")
        {
        }
    }

    public class NoApplicationException : Exception
    {
        public NoApplicationException()
            : base("No running client application of SAP Business One found")
        {
        }
    }

    public class UidToLongException : Exception
    {
        /// <summary>
        /// The message is joined by concatenation, so source appears through its ToString and a
        /// null uid or source appears as empty text.
        /// </summary>
        public UidToLongException(string uid, int maxLenght, object source)
            : base("Error using UID: " + uid + " in type " + source + " (The UID can only be up to " + maxLenght + " characters long)")
        {
        }
    }

    public class GetDatasouceValueException : Exception
    {
        /// <summary>
        /// source leads the message through its ToString; this type names the getter, and
        /// SetDatasouceValueException below names the setter.
        /// </summary>
        public GetDatasouceValueException(object source)
            : base(source + " - Item not bound to a dbds or an uds. Do this before using GetDatasourceValue")
        {
        }
    }

    public class SetDatasouceValueException : Exception
    {
        public SetDatasouceValueException(object source)
            : base(source + " - Item not bound to a dbds or an uds. Do this before using SetDatasourceValue")
        {
        }
    }

    public class MenuItemNotFoundException : Exception
    {
        public MenuItemNotFoundException(string menuUid)
            : base(string.Format("The wanted menuitem with UID: \"{0}\" was not found", menuUid))
        {
        }
    }

    public class MenuNullException : Exception
    {
        public MenuNullException()
            : base("Menu with value null sent along")
        {
        }
    }

    public class SubMenusNullException : Exception
    {
        /// <summary>
        /// menuType appears in the message by its enum member name.
        /// </summary>
        public SubMenusNullException(string menuUid, SAPbouiCOM.BoMenuType menuType)
            : base("SubMenu returned value null. Menu-uid: " + menuUid + " - Type: " + menuType)
        {
        }
    }

    public class FormNotFoundException : Exception
    {
        /// <summary>
        /// Only ex.Message is copied into the text; ex itself is not kept as InnerException, and a
        /// null ex throws NullReferenceException while the message is built.
        /// </summary>
        public FormNotFoundException(string formUid, Exception ex)
            : base(string.Format("The wanted form with UID: \"{0}\" was not found [{1}]", formUid, ex.Message))
        {
        }
    }

    public class ItemNotFoundByUidException : Exception
    {
        /// <summary>
        /// The item uid is placed first in the message although it is the last parameter.
        /// </summary>
        public ItemNotFoundByUidException(string formType, string formTitle, string itemUid)
            : base(string.Format("Could not find Item with ItemUID: \"{0}\" on Form: {1} ({2})", itemUid, formType, formTitle))
        {
        }
    }

    public class ItemNotFoundByIndexException : Exception
    {
        /// <summary>
        /// Same message shape as the uid variant, built by concatenation with the index in quotes.
        /// </summary>
        public ItemNotFoundByIndexException(string formType, string formTitle, int index)
            : base("Could not find Item with Index: \"" + index + "\" on Form: " + formType + " (" + formTitle + ")")
        {
        }
    }

    /// <summary>
    /// The three SetNextAutoNumber exceptions each mark one precondition: the form must be in add
    /// mode, must have BrowseBy set, and must not be a system form.
    /// </summary>
    public class SetNextAutoNumberNotInAddModeException : Exception
    {
        public SetNextAutoNumberNotInAddModeException()
            : base("Can't SetNextAutoNumber on a form that is not in add mode")
        {
        }
    }

    public class SetNextAutoNumberNoBrowseByException : Exception
    {
        public SetNextAutoNumberNoBrowseByException()
            : base("Can't SetNextAutoNumber on a form that does not have the BrowseBy property set")
        {
        }
    }

    public class SetNextAutoNumberSystemFormException : Exception
    {
        public SetNextAutoNumberSystemFormException()
            : base("Can't SetNextAutoNumber on a system form")
        {
        }
    }

    public class DbDataSourceException : Exception
    {
        /// <summary>
        /// The name overload reminds callers that user-defined table names need their '@' prefix;
        /// the index overload covers lookups by position.
        /// </summary>
        public DbDataSourceException(string tableName)
            : base(string.Format("Error working with '{0}' as dbdatasource (Remember that userdefined tables must be referenced with its '@')", tableName))
        {
        }

        public DbDataSourceException(int index)
            : base(string.Format("Error working with 'Index {0}' as dbdatasource", index))
        {
        }
    }

    public class UserDatasourceShortTextException : Exception
    {
        /// <summary>
        /// Signals that a short-text user data source was requested through an overload that gives
        /// no length.
        /// </summary>
        public UserDatasourceShortTextException(string uid)
            : base(string.Format("A userdatasource: {0} of type shortText must use the overload version that also specifies a length too", uid))
        {
        }
    }

    public class UserDatasouceException : Exception
    {
        /// <summary>
        /// Besides the uid, the text names the form through TypeEx and FormHelper.GetFormTitle and
        /// notes the ten-character uid limit.
        /// </summary>
        public UserDatasouceException(string uid, SAPbouiCOM.IForm form)
            : base(string.Format("Error working with userdatasource: {0} on form {1} ({2}) [UID can max be up to 10 chars long], or userdatasource is missing", uid, form.TypeEx, FormHelper.GetFormTitle(form)))
        {
        }

        public UserDatasouceException(int index, SAPbouiCOM.IForm form)
            : base(string.Format("Error working with userdatasource with index: {0} on form {1} ({2})", index, form.TypeEx, FormHelper.GetFormTitle(form)))
        {
        }
    }

    public class ItemException : Exception
    {
        /// <summary>
        /// Both constructors keep the caught exception as InnerException; the form here is a B1Form
        /// rather than an IForm.
        /// </summary>
        public ItemException(string itemUid, SBO.UI.B1Form form, Exception inner)
            : base(string.Format("Could not find Item with UID: \"{0}\" on Form: {1} ({2})", itemUid, form.TypeEx, FormHelper.GetFormTitle(form)), inner)
        {
        }

        public ItemException(int index, SBO.UI.B1Form form, Exception inner)
            : base(string.Format("Could not find Item with Index: \"{0}\" on Form: {1} ({2})", index, form.TypeEx, FormHelper.GetFormTitle(form)), inner)
        {
        }
    }

    public class InvalidItemException : Exception
    {
        public InvalidItemException(string itemUid, SAPbouiCOM.IForm form)
            : base(string.Format("Invalid Item : \"{0}\" on Form: {1} ({2})", itemUid, form.TypeEx, FormHelper.GetFormTitle(form)))
        {
        }
    }

    public class UdfDecriptionToLongException : Exception
    {
        /// <summary>
        /// Each Udf...ToLong exception only reports the value and the maximum length passed by the
        /// caller; no length is checked here.
        /// </summary>
        public UdfDecriptionToLongException(string fieldUid, string tableName, string description, int maxLenght)
            : base(string.Format("Error creating userdefined field: \"{0}\" to table: {1} (Description: \"{2}\" to long (Max. {3}))", fieldUid, tableName, description, maxLenght))
        {
        }
    }

    public class UdfUidToLongException : Exception
    {
        public UdfUidToLongException(string fieldUid, string tableName, int maxLenght)
            : base(string.Format("Error creating userdefined field: \"{0}\" to table: {1} (Field uid to long (Max. {2}))", fieldUid, tableName, maxLenght))
        {
        }
    }

    public class UdfTableNameToLongException : Exception
    {
        public UdfTableNameToLongException(string fieldUid, string tableName, int maxLenght)
            : base(string.Format("Error creating userdefined field: \"{0}\" to table: {1} (Tablename to long (Max. {2}))", fieldUid, tableName, maxLenght))
        {
        }
    }

    public class UdfLinkTableNameToLongException : Exception
    {
        public UdfLinkTableNameToLongException(string fieldUid, string tableName, string linkTableName, int maxLenght)
            : base(string.Format("Error creating userdefined field: \"{0}\" to table: {1} (LinkTablename: \"{2}\" to long (Max. {3}))", fieldUid, tableName, linkTableName, maxLenght))
        {
        }
    }
        
    public class UdfMandatoryException : Exception
    {
        /// <summary>
        /// States the rule that a mandatory user-defined field needs a default value.
        /// </summary>
        public UdfMandatoryException(string fieldUid, string tableName)
            : base(string.Format("Error creating userdefined field: \"{0}\" to table: {1} (A field can not be mandatory without a default value)", fieldUid, tableName))
        {
        }
    }

    public class UdfTypeMatchException : Exception
    {
        /// <summary>
        /// type and subType are SAPbobsCOM enums and appear by member name.
        /// </summary>
        public UdfTypeMatchException(string fieldUid, string tableName, SAPbobsCOM.BoFieldTypes type, SAPbobsCOM.BoFldSubTypes subType)
            : base(string.Format("Error creating field: {0} in table: {1} (type ({2}) and subType ({3}) does not fit)", fieldUid, tableName, type, subType))
        {
        }
    }

    public class UdfException : Exception
    {
        public UdfException(string fieldUid, string tableName, string error)
            : base(string.Format("Error creating field: {0} in table: {1} ({2})", fieldUid, tableName, error))
        {
        }

        /// <summary>
        /// This overload puts initialMessage where the fixed creation text would stand, so the same
        /// shape serves operations other than creating.
        /// </summary>
        public UdfException(string fieldUid, string tableName, string error, string initialMessage)
            : base(string.Format("{3}: {0} in table: {1} ({2})", fieldUid, tableName, error, initialMessage))
        {
        }
    }

    public class UdtException : Exception
    {
        public UdtException(string message, string tableName, string error)
            : base(string.Format("{0}: {1} ({2})", message, tableName, error))
        {
        }
    }

    public class UdkException : Exception
    {
        /// <summary>
        /// The two overloads take table and key names in opposite order: here the table comes
        /// before the key, in the next overload the key comes first; both messages print the key
        /// before the table.
        /// </summary>
        public UdkException(string message, string tableName, string keyName, string error)
            : base(string.Format("{0}: {1} in table: {2} ({3})", message, keyName, tableName, error))
        {
        }

        /// <summary>
        /// unique is printed as True or False inside the brackets.
        /// </summary>
        public UdkException(string message, string keyName, string tableName, string field, bool unique, string error)
            : base(string.Format("{0}: {1} in table: {2} with field: {3} unique=[{4}] ({5})", message, keyName, tableName, field, unique, error))
        {
        }
    }

    public class UdoException : Exception
    {
        public UdoException(string message, string uid, string error)
            : base(string.Format("{0}: {1} ({2})", message, uid, error))
        {
        }
    }

    public class UdfRemoveException : Exception
    {
        public UdfRemoveException(string fieldUid, string tableName, string error)
          : base(string.Format("Error removing field: {0} in table: {1} ({2})", fieldUid, tableName, error))
        {
        }
    }

    public class DataTableNowFoundException : Exception
    {
        /// <summary>
        /// Either a uid or an index identifies the missing DataTable; both overloads include the
        /// form type.
        /// </summary>
        public DataTableNowFoundException(string uid, string formtype)
          : base(string.Format("Error getting DataTable with uid: {0} on formtype: {1}", uid, formtype))
        {
        }

        public DataTableNowFoundException(int index, string formtype)
          : base(string.Format("Error getting DataTable with index: {0} on formtype: {1}", index, formtype))
        {
        }
    }
}
