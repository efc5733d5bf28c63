/*
 * Wraps a SAP Business One BusinessObjectInfo data event so handlers can read its fields, test the
 * event kind and pull typed keys out of the XML object key. When built from the raw event, each
 * property reads its raw value on first use and keeps it in a nullable backing field. The second
 * constructor fills those fields up front instead. Every GetObjectKeyAs method goes through
 * TransformObjectKey, which parses ObjectKey as XML and returns the first matching element's text;
 * the integer variants add a strict digits-only parse. BubbleEvent is carried alongside for the
 * handler to set.
 */
using SAPbouiCOM;
using System;
using SBO.ID;
using System.Xml;
using System.Globalization;

namespace SBO.UI.Events
{
	public class B1FormDataEvent
	{
		#region Fields

		/// <summary>
		/// Null means not yet read, and the getter then fills it from RawEventInfo. The other cache
		/// fields follow the same pattern.
		/// </summary>
		private bool? _actionSuccess;

		private bool? _beforeAction;

		private BoEventTypes? _eventType;

		private string _formTypeEx;

		private string _formUid;

		private string _objectKey;

		private string _type;

		#endregion

		#region Constructors

		/// <summary>
		/// Leaves every cache field null, so each property reads RawEventInfo lazily on first
		/// access.
		/// </summary>
		public B1FormDataEvent(BusinessObjectInfo pVal, bool bubbleEvent)
		{
			RawEventInfo = pVal;
			_actionSuccess = null;
			_beforeAction = null;
			_eventType = null;
			_formTypeEx = null;
			_formUid = null;
			_objectKey = null;
			_type = null;
			BubbleEvent = bubbleEvent;
		}

		/// <summary>
		/// RawEventInfo stays null here, so every value has to be supplied now. A null string
		/// argument sends its getter on to RawEventInfo, which is null in this case.
		/// </summary>
		public B1FormDataEvent(bool actionSuccess, bool beforeAction, BoEventTypes eventType, string formTypeEx, string formUid, string objectKey, string type, bool bubbleEvent)
		{
			ActionSuccess = actionSuccess;
			BeforeAction = beforeAction;
			EventType = eventType;
			FormTypeEx = formTypeEx;
			FormUid = formUid;
			ObjectKey = objectKey;
			Type = type;
			BubbleEvent = bubbleEvent;
		}

		#endregion

		#region Properties

		/// <summary>
		/// The setter overrides the raw value for all later reads, including the IsData checks.
		/// </summary>
		public bool ActionSuccess
		{
			get
			{
				if (!_actionSuccess.HasValue)
					_actionSuccess = RawEventInfo.ActionSuccess;
				return _actionSuccess.Value;
			}
			set { _actionSuccess = value; }
		}

		public bool BeforeAction
		{
			get
			{
				if (!_beforeAction.HasValue)
					_beforeAction = RawEventInfo.BeforeAction;
				return _beforeAction.Value;
			}
			set { _beforeAction = value; }
		}

		public BoEventTypes EventType
		{
			get
			{
				if (!_eventType.HasValue)
					_eventType = RawEventInfo.EventType;
				return _eventType.Value;
			}
			set { _eventType = value; }
		}

		/// <summary>
		/// Casts the integer value of EventType to the B1EventTypes member with the same number.
		/// </summary>
		public B1EventTypes EventTypeEx { get { return (B1EventTypes)Convert.ToInt32(EventType); } }

		/// <summary>
		/// String fields use null as the not-read marker, so a raw value that is itself null is
		/// fetched from RawEventInfo again on every access.
		/// </summary>
		public string FormTypeEx
		{
			get
			{
				if (_formTypeEx == null)
					_formTypeEx = RawEventInfo.FormTypeEx;
				return _formTypeEx;
			}
			set { _formTypeEx = value; }
		}

		public string FormUid
		{
			get
			{
				if (_formUid == null)
					_formUid = RawEventInfo.FormUID;
				return _formUid;
			}
			set { _formUid = value; }
		}

		public string ObjectKey
		{
			get
			{
				if (_objectKey == null)
					_objectKey = RawEventInfo.ObjectKey;
				return _objectKey;
			}
			set { _objectKey = value; }
		}

		public int GetObjectKeyAsDocEntry()
		{
			return GetObjectKeyAsInteger("DocEntry");
		}

        public int GetObjectKeyAsJdtNum()
        {
            return GetObjectKeyAsInteger("JdtNum");
        }

        public int GetObjectKeyAsAbsoluteEntry()
        {
            return GetObjectKeyAsInteger("AbsoluteEntry");
        }

        /// <summary>
        /// The tag is spelled differently in case from AbsoluteEntry. GetElementsByTagName is
        /// case-sensitive, so this spelling must match the key XML exactly.
        /// </summary>
        public int GetObjectKeyAsPickListId()
        {
            return GetObjectKeyAsInteger("Absoluteentry");
        }

        public int GetObjectKeyAsServiceCallId()
        {
            return GetObjectKeyAsInteger("ServiceCallID");
        }

        public string GetObjectKeyAsCardCode()
        {
            return TransformObjectKey("CardCode");
        }

        public string GetObjectKeyAsItemCode()
        {
            return TransformObjectKey("ItemCode");
        }

        public string GetObjectKeyAsCode()
        {
            return TransformObjectKey("Code");
        }

        public int GetObjectKeyAsEmployeeId()
        {
            return GetObjectKeyAsInteger("EmployeeID");
        }

        public int GetObjectKeyAsCustomerEquipmentCardId()
        {
            return GetObjectKeyAsInteger("EquipmentCardNum");
        }

        public int GetObjectKeyAsServiceContractId()
        {
            return GetObjectKeyAsInteger("ContractID");
        }

        public int GetObjectKeyAsSolutionKnowledgeBaseId()
        {
            return GetObjectKeyAsInteger("SolutionCode");
        }

        public int GetObjectKeyAsActivityCode()
        {
            return GetObjectKeyAsInteger("ContactCode");
        }

        public string GetObjectKeyAsBillOfMaterialsProductId()
        {
            return TransformObjectKey("TreeCode");
        }

        public object GetObjectKeyAsWarehouseCode()
        {
            return TransformObjectKey("WhsCode");
        }

        /// <summary>
        /// Uses a case-insensitive text search for an opening SequentialNo tag and reads that tag
        /// if it is found, otherwise OpprId. For example, a key containing
        /// &lt;SequentialNo&gt;7&lt;/SequentialNo&gt; yields 7.
        /// </summary>
        public int GetObjectKeyAsSalesOpportunity()
        {
            if (ObjectKey.ToUpperInvariant().Contains("<SEQUENTIALNO>"))
            {
                return GetObjectKeyAsInteger("SequentialNo");
            }
            return GetObjectKeyAsInteger("OpprId");
        }

        /// <summary>
        /// NumberStyles.None accepts digits only, with no sign, whitespace or separators. So "15"
        /// parses, while " 15" or "-1" throws ObjectKeyException.
        /// </summary>
        private int GetObjectKeyAsInteger(string tagName)
        {
            int objectKeyAsInteger;
            string transformedObjectKey = TransformObjectKey(tagName);

            if (!int.TryParse(transformedObjectKey, NumberStyles.None, CultureInfo.InvariantCulture, out objectKeyAsInteger))
            {
                throw new ObjectKeyException("Could not parse [" + transformedObjectKey + "] as integer");
            }
            return objectKeyAsInteger;
        }

        /// <summary>
        /// The object key is an XML string; this returns the text of the first element with
        /// the given tag, for example
        /// "&lt;DocumentParams&gt;&lt;DocEntry&gt;15&lt;/DocEntry&gt;&lt;/DocumentParams&gt;" gives
        /// "15" for DocEntry.
        /// </summary>
        private string TransformObjectKey(string tagName)
        {
            XmlDocument doc = new XmlDocument();

            // Checked before parsing, so an empty key raises ObjectKeyException rather than an
            // XmlException from LoadXml.
            if (string.IsNullOrEmpty(ObjectKey))
            {
                throw new ObjectKeyException("ObjectKey is null or empty");
            }

            // Malformed XML surfaces as an XmlException from LoadXml, not as ObjectKeyException.
            doc.LoadXml(ObjectKey);

            // Searches the whole document, so when a tag appears more than once only the first in
            // document order is used.
            XmlNodeList nodeList = doc.GetElementsByTagName(tagName);

            if (nodeList.Count <= 0)
            {
                throw new ObjectKeyException(string.Format("TagName {0} was not found in ObjectKey {1}", tagName, ObjectKey));
            }

            string nodeValue = nodeList[0].InnerText;

            // An element that is present but empty, such as <DocEntry/>, is rejected here too.
            if (string.IsNullOrEmpty(nodeValue))
            {
                throw new ObjectKeyException(string.Format("ObjectKey value for tagName {0} is empty", tagName));
            }

            return nodeValue;
        }

		public string Type
		{
			get
			{
				if (_type == null)
					_type = RawEventInfo.Type;
				return _type;
			}
			set { _type = value; }
		}

		/// <summary>
		/// Null when the value constructor was used.
		/// </summary>
		public BusinessObjectInfo RawEventInfo { get; private set; }

		/// <summary>
		/// Never read inside this class; it is carried for the handler to set.
		/// </summary>
		public bool BubbleEvent { get; set; }

		#endregion

		#region Methods

		/// <summary>
		/// Compares through EventType, so a value given to the setter or the value constructor
		/// takes precedence over the raw event.
		/// </summary>
		public bool IsDataLoad()
		{
			return EventType == BoEventTypes.et_FORM_DATA_LOAD;
		}

		public bool IsDataDelete()
		{
			return EventType == BoEventTypes.et_FORM_DATA_DELETE;
		}

		public bool IsDataAdd()
		{
			return EventType == BoEventTypes.et_FORM_DATA_ADD;
		}

		public bool IsDataUpdate()
		{
			return EventType == BoEventTypes.et_FORM_DATA_UPDATE;
		}


		public bool IsFormTypeSalesDocument
		{
			get
			{
				return FormType.IsSalesDocument(FormTypeEx);
			}
		}

		public bool IsFormTypePurchaseDocument
		{
			get
			{
				return FormType.IsPurchaseDocument(FormTypeEx);
			}
		}

		/// <summary>
		/// Reads the Numerator tag under the same digits-only rule as the other integer keys.
		/// </summary>
		public int GetObjectKeyAsAbsoluteId()
		{
			return GetObjectKeyAsInteger("Numerator");
		}

		#endregion
	}
}
