/*
 * Maps one row of the @BOY_SBO_EXTDATA user table, which holds a stored value under a key split
 * across ten part columns.
 */
namespace SBO.DI
{
    [B1Table("@BOY_SBO_EXTDATA")]
    internal class ExtendedDataStorage : IB1Object
    {
        /// <summary>
        /// Joins the ten parts in order. C# string concatenation treats null parts as empty, so a
        /// partly filled row still yields its text.
        /// </summary>
        public string Value
        {
            get
            {
                return Part0 + Part1 + Part2 + Part3 + Part4 + Part5 + Part6 + Part7 + Part8 + Part9;
            }
        }

        /// <summary>
        /// Sets only the key, and the parts stay null until they are filled.
        /// </summary>
        public ExtendedDataStorage(string key)
        {
            Key = key;
        }

        #region Properties

        [B1Field("Code")]
        public string Code { get; private set; }

        [B1Field("Name")]
        public string Name { get; private set; }

        [B1Field("U_BOY_KEY")]
        public string Key { get; private set; }

        [B1Field("U_BOY_PART_0")]
        public string Part0 { get; set; }


        [B1Field("U_BOY_PART_1")]
        public string Part1 { get; set; }


        [B1Field("U_BOY_PART_2")]
        public string Part2 { get; set; }


        [B1Field("U_BOY_PART_3")]
        public string Part3 { get; set; }


        [B1Field("U_BOY_PART_4")]
        public string Part4 { get; set; }


        [B1Field("U_BOY_PART_5")]
        public string Part5 { get; set; }


        [B1Field("U_BOY_PART_6")]
        public string Part6 { get; set; }

        [B1Field("U_BOY_PART_7")]
        public string Part7 { get; set; }

        [B1Field("U_BOY_PART_8")]
        public string Part8 { get; set; }

        [B1Field("U_BOY_PART_9")]
        public string Part9 { get; set; }

        #endregion
        public ExtendedDataStorage()
        {
        }

    }
}
