/*
 * Maps OLNG rows to objects through the B1Table and B1Field attributes, one property per named
 * column.
 */
using SBO.DataAccess;

namespace SBO.Businesslogic {
    [B1Table( Name = "OLNG", TableType = B1TableType.Objects)]
    public class Language : IB1Object {
        [B1Field(DatabaseColumn="Code")]
        public int Code { get; set; }

        [B1Field(DatabaseColumn="ShortName")]
        public string ShortName { get; set; }

        [B1Field(DatabaseColumn="Name")]
        public string Name { get; set; }
    }
}
