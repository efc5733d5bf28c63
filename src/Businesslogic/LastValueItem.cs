/*
 * Pairs a form element Uid with the LastValueSetType that picks how its value is read and
 * restored.
 */
namespace SBO.Businesslogic
{
    public class LastValueItem
    {
        public LastValueItem(string uid, LastValueSetType valueSetType)
        {
            Uid = uid;
            ValueSetType = valueSetType;
        }

        public string Uid { get; private set; }

        public LastValueSetType ValueSetType { get; set; }
    }
}
