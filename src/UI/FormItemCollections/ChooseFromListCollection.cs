using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
	/// <summary>
	/// The form's choose-from-lists, each handed out in its B1ChooseFormList wrapper.
	/// </summary>
	public class ChooseFromListCollection
	{
		private readonly B1Form _b1Form;

		public ChooseFromListCollection(B1Form b1Form)
		{
			_b1Form = b1Form;
		}

		public int Count => _b1Form.InnerForm.ChooseFromLists.Count;

		public B1ChooseFormList this[string uid] => new B1ChooseFormList(_b1Form.InnerForm.ChooseFromLists.Item(uid));

		public B1ChooseFormList this[int index] => new B1ChooseFormList(_b1Form.InnerForm.ChooseFromLists.Item(index));
	}
}
