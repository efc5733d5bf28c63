/*
 * Wraps an SAP Business One ChooseFromList, passing its identifier, system flag, object type and
 * conditions through to the held COM object.
 */
using SAPbouiCOM;
namespace SBO.UI.FormItems
{
    public class B1ChooseFormList
    {
        readonly SAPbouiCOM.ChooseFromList _innerChooseFormList;

        public B1ChooseFormList(ChooseFromList chooseFromList)
        {
            _innerChooseFormList = chooseFromList;
        }

        public SAPbouiCOM.ChooseFromList InnerChooseFromList => _innerChooseFormList;

        public string UniqueID => _innerChooseFormList.UniqueID;

        public void SetConditions(B1Conditions conditions)
        {
            _innerChooseFormList.SetConditions(conditions.InnerConditions);
        }

        public bool IsSystem => _innerChooseFormList.IsSystem;

        /// <summary>
        /// Builds a new B1Conditions wrapper on each call around the conditions the list reports.
        /// </summary>
        public B1Conditions GetConditions()
        {
            return new B1Conditions(_innerChooseFormList.GetConditions());
        }

        public string ObjectType => _innerChooseFormList.ObjectType;
    }
}
