using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SAPbobsCOM;
using SBO.DI.BusinessObjectGenerators.Common;

namespace SBO.DI.BusinessObjectGenerators.Item
{
	/// <summary>
	/// Generator for B1BusinessObjects representing an Item
	/// </summary>
	public class B1ItemGenerator : B1BusinessObjectGenerator<IItems>
	{
		#region Private Members

		/// <summary>
		/// Sub-objects are fetched lazily and cached for one Add, then cleared in its finally block
		/// so the next item starts from a fresh SAP object.
		/// </summary>
		private Fields _headerUdfFieldsObject;
		private Items_Prices _priceListsObject;
		private Fields _pricelistUdfFieldsObject;
		private ItemWarehouseInfo _warehouseObject;
		private Fields _warehouseUdfFieldsObject;

		#endregion //Private Members
		#region Constructors
		public B1ItemGenerator()
			: base(typeof(PropertyTypes.B1ItemPropertyType))
		{ }		

		#endregion //Constructors

		#region Methods

        /// <summary>
        /// Adds an existing B1BusinessObject to Business One as an Item and saves it
        /// </summary>
        /// <param name="businessObject">The business object which is to be saved</param>
        /// <exception cref="System.Exception"></exception>
        public override void Add(IB1BusinessObject businessObject)
        {
            try
            {
                SapObject = GetBusinessObject(businessObject);

                if (SapObject.Add() != 0)
                {
                    throw new Exception(GetLastError.ErrorNumberAndDescription);
                }
            }
            catch(Exception ex)
            {
                // Every failure, including the DI error text, is rewrapped with the original as
                // inner exception.
                throw new Exception(string.Format("Error generating item with BusinessObjectGenerator ({0})", ex.Message), ex);
            }
            finally
            {
                // Clearing the cached sub-objects is required: they belong to the old SapObject
                // and would otherwise be written to by the next item.
                SapObject = null;
                ClearCachedSubObjects();
                GC.Collect();
            }
        }

        private void ClearCachedSubObjects()
        {
            _headerUdfFieldsObject = null;
            _priceListsObject = null;
            _pricelistUdfFieldsObject = null;
            _warehouseObject = null;
            _warehouseUdfFieldsObject = null;
        }

        /// <summary>
        /// Gets a ready-to-use IItem representing the passed business object bound to Business One
        /// </summary>
        /// <param name="businessObject">The business object to generate a B1 object for</param>
        /// <returns>A ready-to-use IItem representing the passed business object bound to Business One</returns>
        public override IItems GetBusinessObject(IB1BusinessObject businessObject)
		{
			BusinessObject = businessObject;
			// Starts from the template object each time; the property maps are built once per
			// generator and reused for later objects of the same generator.
			SapObject = B1BusinessObjects.Items.TemplateObject;
			ClearCachedSubObjects();

			// The maps come from the type of the first business object passed, so one generator
			// instance should only be used for a single business object type.
			if (HeaderPropertyMaps == null)
			{
				Type boType = businessObject.GetType();
				HeaderPropertyMaps = B1BusinessObjectController.GetPropertyMaps(boType, 
					B1BusinessObjectController.GetAllB1BusinessObjectPropertyInformation(typeof(PropertyTypes.B1ItemPropertyType)), typeof(PropertyTypes.B1ItemPropertyType), true);
			}			

			// Header first, then price lists and warehouses, so the collection properties skipped
			// in SetHeaderData are filled by their own methods.
			SetHeaderData();
			SetPriceListData();
			SetWarehouseData();

			return SapObject;
		}

		private void SetWarehouseData()
		{
			B1BusinessObjectPropertyMap warehouseListProperty = B1BusinessObjectController.GetPropertyMapEntry(
				HeaderPropertyMaps, (int) PropertyTypes.B1ItemPropertyType.WarehouseCollection);

			if (warehouseListProperty == null)
			{
				//Warehouse List is not a part of the passed Business Object -  therefore not to be set
				return;
			}

			IList warehouseObjectList = B1BusinessObjectController.GetValueAsList(warehouseListProperty, BusinessObject);
			if (warehouseObjectList == null)
			{
				//Warehouse List is empty -  therefore not to be set
				return;
			}


			List<IB1BusinessObjectPropertyMap> propertyMaps = B1BusinessObjectController.GetPropertyMapFromMapEntry(
														  warehouseListProperty,
														  typeof(PropertyTypes.B1ItemPropertyTypeWarehouse),
														  true).ToList();
			// The new item already holds one warehouse line, so the first entry fills that line
			// and only later entries call Add to append a line.
			bool firstWarehouse = true;
			foreach (IB1BusinessObject warehouse in warehouseObjectList)
			{
				if (firstWarehouse)
				{
					firstWarehouse = false; //A Warehouse is added by default when a new Item is ready to be added, so to be sure that the default UDF's are set we need to use this warehouse
				}
				else
				{
					//Add the next warehouse
					GetWareHouseObject().Add();
				}

				foreach (IB1BusinessObjectPropertyMap warehouseProp in propertyMaps)
				{
					if (warehouseProp.TypeAsInteger == (int)PropertyTypes.B1ItemPropertyTypeWarehouse.UserDefinedField)
					{
						// The UDF fields object is cached from the first line; it is assumed to
						// follow the current warehouse line as Add moves it.
						B1BusinessObjectController.SetUdfViaReflection(warehouse, warehouseProp, GetWareHouseUdfFieldsObject());
					}
					else
					{
						B1BusinessObjectController.SetPropertyViaReflection(warehouse, warehouseProp, GetWareHouseObject());
					}
				}

			}
		}

		private Fields GetWareHouseUdfFieldsObject()
		{
			if (_warehouseUdfFieldsObject == null)
			{
				_warehouseUdfFieldsObject = GetWareHouseObject().UserFields.Fields;
			}

			return _warehouseUdfFieldsObject;
		}

		private ItemWarehouseInfo GetWareHouseObject()
		{
            return _warehouseObject ?? (_warehouseObject = SapObject.WhsInfo);
        }

		private void SetPriceListData()
		{
			B1BusinessObjectPropertyMap priceListsProperty = B1BusinessObjectController.GetPropertyMapEntry(
				HeaderPropertyMaps, (int) PropertyTypes.B1ItemPropertyType.PriceListCollection);

			if (priceListsProperty == null)
			{
				//PriceList List is not a part of the passed Business Object -  therefore not to be set
				return;
			}

			IList priceLists = B1BusinessObjectController.GetValueAsList(priceListsProperty, BusinessObject);
			if (priceLists == null)
			{
				//PriceList List is empty or null -  therefore not to be set
				return;
			}
			

			List<IB1BusinessObjectPropertyMap> priceListPropMaps = B1BusinessObjectController.GetPropertyMapFromMapEntry(
														  priceListsProperty,
														  typeof(PropertyTypes.B1ItemPropertyTypePricelist),
														  false).ToList();

			// The PriceList id is required because price lines are picked by id, not by position.
			IB1BusinessObjectPropertyMap priceListIdProperty = priceListPropMaps.FirstOrDefault(x => x.TypeAsInteger == (int) PropertyTypes.B1ItemPropertyTypePricelist.PriceList);
			if (priceListIdProperty == null)
			{
				throw new Exception("Sub-object representing 'PriceLists' does not have a Property with the mandatory 'PriceList' Attribute");
			}

			//Make sure the desired pricelist is selected (The item as an entry for every possible pricelist)
			Dictionary<int, int> currentPriceLists = new Dictionary<int, int>();
			Items_Prices priceListObject = GetPriceListObject();
			for (int priceListIndex = 0; priceListIndex < priceListObject.Count; priceListIndex++)
			{
				priceListObject.SetCurrentLine(priceListIndex);
				currentPriceLists.Add(priceListObject.PriceList, priceListIndex);
			}

			foreach (IB1BusinessObject priceList in priceLists)
			{
				int priceListId = B1BusinessObjectController.GetValueAsInteger(priceListIdProperty, priceList);
				// Only existing price lists can be set; this method never adds price list lines.
				if (!currentPriceLists.ContainsKey(priceListId))
				{
					throw new Exception(
						string.Format(
							"Unable to set Item Prices - A Pricelist with id {0} was tried set but was not found in the database",
							priceListId));
				}

				// The line must be selected before the properties are written, since they are
				// applied to the current line.
				priceListObject.SetCurrentLine(currentPriceLists[priceListId]);

				foreach (IB1BusinessObjectPropertyMap priceListProp in priceListPropMaps)
				{
					if (priceListProp.TypeAsInteger == (int) PropertyTypes.B1ItemPropertyTypePricelist.UserDefinedField)
					{
						B1BusinessObjectController.SetUdfViaReflection(priceList, priceListProp, GetPriceListUdfFieldsObject());
					}
					else
					{
						B1BusinessObjectController.SetPropertyViaReflection(priceList, priceListProp, priceListObject);
					}
				}
			}
		}

		private Items_Prices GetPriceListObject()
		{
			return _priceListsObject ?? (_priceListsObject = SapObject.PriceList);
		}

		private void SetHeaderData()
		{
			foreach (IB1BusinessObjectPropertyMap headerProperty in HeaderPropertyMaps)
			{
				//Ignore Write Attributes WarehouseCollection and PriceListCollection as they are set in separate methods
				switch ((PropertyTypes.B1ItemPropertyType) headerProperty.TypeAsInteger)
				{
					// Collections are skipped here because SetPriceListData and SetWarehouseData
					// handle them line by line.
					case PropertyTypes.B1ItemPropertyType.WarehouseCollection:
					case PropertyTypes.B1ItemPropertyType.PriceListCollection:
						break;
					case PropertyTypes.B1ItemPropertyType.UserDefinedField:
						B1BusinessObjectController.SetUdfViaReflection(BusinessObject, headerProperty, GetHeaderUdfFieldsObject());
						break;
					default:
						B1BusinessObjectController.SetPropertyViaReflection(BusinessObject, headerProperty, SapObject);
						break;
				}
			}
		}

		private Fields GetHeaderUdfFieldsObject()
		{
			if (_headerUdfFieldsObject == null)
			{
				_headerUdfFieldsObject = SapObject.UserFields.Fields;
			}

			return _headerUdfFieldsObject;
		}

		private Fields GetPriceListUdfFieldsObject()
		{
			if (_pricelistUdfFieldsObject == null)
			{
				_pricelistUdfFieldsObject = GetPriceListObject().UserFields.Fields;
			}

			return _pricelistUdfFieldsObject;
		}

		#endregion //Methods
	}
}
