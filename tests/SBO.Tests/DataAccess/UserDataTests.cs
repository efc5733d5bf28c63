/*
 * Exercises user-defined metadata and data against the connected company. It covers tables,
 * fields, keys and user objects created from code, user table records, attribute-mapped classes,
 * batches, extended data, object files and combobox texts. The classes at the top map tables to
 * properties through B1Table and B1Field attributes. A static Lazy runs the key and UDO setup once
 * per test run and keeps its result. All tests share the collection's add-on and database, and
 * most round trips remove the records they add.
 */
using System;
using System.IO;
using System.Linq;
using SAPbobsCOM;
using SBO.AddonLogic;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.DI;
using SBO.DI.External.Combobox;
using SBO.DI.Metadata;
using SBO.Tests.Support;
using Xunit;

namespace SBO.Tests.DataAccess
{
    /// <summary>A master data table with its user object; the add-on's start creates table and fields from the attributes.</summary>
    [B1Table("@TST_ITEMS", "Test items", B1TableType.MasterData)]
    [B1Udo("TST_ITEMS")]
    public class TestItem : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("Name")]
        public string Name { get; set; }

        /// <summary>
        /// This integer user field carries the user key and one UDO search field that
        /// SetupKeyAndUdo creates.
        /// </summary>
        [B1Field("U_TST_QTY", B1FieldType.B1Integer, "Quantity")]
        public int Quantity { get; set; }

        /// <summary>
        /// The field is stored as a one-character alpha with YesNo valid values. True reads back as
        /// "Y", and the metadata test counts two valid values for it.
        /// </summary>
        [B1Field("U_TST_ACTIVE", B1FieldType.B1Alpha, "Active", 1, ValidValues = B1FieldValidValues.YesNo)]
        public bool Active { get; set; }
    }

    /// <summary>The example add-on's note table as a mapped class.</summary>
    [B1Table("@EXA_NOTES")]
    public class Note : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }

        [B1Field("Name")]
        public string Name { get; set; }

        /// <summary>
        /// Code and Name are left empty in these tests and filled in when the record is added.
        /// </summary>
        [B1Field("U_EXA_TEXT")]
        public string Text { get; set; }
    }

    [B1Table("@TST_TIMES")]
    public class TimedEntry : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }

        /// <summary>
        /// The only mapped value besides Code. The object file test writes B1Time(9, 5) here.
        /// </summary>
        [B1Field("U_TST_TIME")]
        public B1Time Time { get; set; }
    }

    [Collection(AddonCollection.Name)]
    public class UserDataTests
    {
        /// <summary>
        /// The first read of Value runs SetupKeyAndUdo, and later reads return that stored result
        /// without touching the database again.
        /// </summary>
        private static readonly Lazy<bool> KeyAndUdoCreated = new Lazy<bool>(() => SetupKeyAndUdo());
        /// <summary>
        /// xUnit builds a new test class instance for each test, so each test gets its own data
        /// layer.
        /// </summary>
        private readonly IDataLayerInstance _data = DataLayerHelper.GetBestPossibleDataLayerInstance();

        public UserDataTests(AddonFixture addon)
        {
        }

        /// <summary>A module of this assembly, whose attributed classes the helper reads.</summary>
        private sealed class TestModule : ExampleAddon.NotesModule
        {
            public TestModule() : base(Addon.AddonData)
            {
            }
        }

        /// <summary>
        /// Adds a user key on U_TST_QTY and a master data UDO for TST_ITEMS with two search fields.
        /// metadataChanges comes back true only when something had to be created, so a repeat call
        /// returns false.
        /// </summary>
        private static bool SetupKeyAndUdo()
        {
            var metadataChanges = false;
            UserDefinedKeys.Add("TST_QTY", "@TST_ITEMS", "U_TST_QTY", false, ref metadataChanges);
            UserDefinedObjects.AddMasterDataUdo("TST_ITEMS", "Test items", "TST_ITEMS", false, true, false,
                new UserDefinedObjectsSearchFields { { "Code", "Code" }, { "U_TST_QTY", "Quantity" } }, ref metadataChanges);
            return metadataChanges;
        }

        [Fact]
        public void MetadataIsCreatedAndASecondRunChangesNothing()
        {
            // True because the Lazy's single run created the key and UDO.
            Assert.True(KeyAndUdoCreated.Value);
            // What follows reads the database, not the caches the first run filled.
            UserDefinedTables.ClearCache();
            UserDefinedFields.ClearCache();
            UserDefinedKeys.ClearCache();
            UserDefinedObjects.ClearCache();
            Assert.True(UserDefinedTables.IsTableMasterDataType("TST_ITEMS"));
            Assert.True(UserDefinedFields.ExistField("@TST_ITEMS", "TST_QTY"));
            // Counts the UFD1 valid-value rows of TST_ACTIVE, joined to its CUFD field. YesNo
            // yields two.
            Assert.Equal(2, _data.GetValueAsInteger("SELECT COUNT(*) FROM UFD1 T0 JOIN CUFD T1 ON T0.TableID = T1.TableID AND T0.FieldID = T1.FieldID WHERE T1.TableID = '@TST_ITEMS' AND T1.AliasID = 'TST_ACTIVE'"));
            Assert.True(UserDefinedKeys.ExistKey("TST_ITEMS", "TST_QTY"));
            Assert.True(UserDefinedObjects.ExistUserObject("TST_ITEMS"));

            var metadataChanges = false;
            // Running the table and field setup again from the attributes, together with the key
            // and UDO setup, must report no change at all.
            var helper = new AutoMetadataHelper(new TestModule());
            helper.SetupTables(ref metadataChanges);
            helper.SetupFields(ref metadataChanges);
            Assert.False(metadataChanges || SetupKeyAndUdo());
        }

        [Fact]
        public void UserTableRecordIsAddedReadUpdatedAndRemoved()
        {
            var table = new B1UserTable("EXA_NOTES");
            table["U_EXA_TEXT"].ValueAsString = "first";
            // AddWithAutoCode hands the generated code back through out. The steps below reread,
            // change and remove that same record.
            Assert.True(table.AddWithAutoCode(true, out var code));

            var read = B1UserTable.GetUserTable("EXA_NOTES");
            Assert.True(read.GetByKey(code));
            Assert.Equal("first", read["U_EXA_TEXT"].ValueAsString);
            read["U_EXA_TEXT"].ValueAsString = "second";
            Assert.True(read.Update());
            // GetRecord reads through the mapped Note class, so this also checks that U_EXA_TEXT
            // maps to Text.
            Assert.Equal("second", B1UserTable.ObjectGenerator<Note>.GetRecord(code).Text);

            Assert.True(read.Remove());
            Assert.False(new B1UserTable("EXA_NOTES").GetByKey(code));
        }

        [Fact]
        public void MappedClassIsWrittenAndReadThroughTheDataLayer()
        {
            var note = new Note { Text = "mapped" };
            // AddRecord returns the code it assigned, and the tuple check shows that Name was
            // filled with that same code.
            var code = _data.UserTable.AddRecord(note);
            var stored = _data.ObjectGenerator<Note>().Single(n => n.Code == code);
            Assert.Equal(("mapped", code), (stored.Text, stored.Name));

            stored.Text = "changed";
            _data.UserTable.UpdateRecord(stored);
            Assert.Equal("changed", _data.ObjectGenerator<Note>().Single(n => n.Code == code).Text);

            _data.UserTable.RemoveRecord(stored);
            Assert.DoesNotContain(_data.ObjectGenerator<Note>(), n => n.Code == code);
        }

        [Fact]
        public void BatchAddsAndRemovesInOneTransaction()
        {
            var batch = new B1UserTableBatchController();
            var notes = new[] { new Note { Text = "batch 1" }, new Note { Text = "batch 2" } };

            // Both notes get generated codes and names inside one transaction, and every result
            // must report Success.
            var added = batch.Add(notes, autoCode: true, autoName: true, useTransactions: true);
            Assert.All(added, result => Assert.Equal(DatabaseOperationResultType.Success, result.ResultType));
            // Counting by the "batch " prefix assumes no other note in the table starts with it.
            Assert.Equal(2, _data.ObjectGenerator<Note>().Count(n => n.Text.StartsWith("batch ")));

            var stored = _data.ObjectGenerator<Note>().Where(n => n.Text.StartsWith("batch ")).ToList();
            Assert.All(batch.Remove(stored, useTransactions: true), result => Assert.Equal(DatabaseOperationResultType.Success, result.ResultType));
            Assert.DoesNotContain(_data.ObjectGenerator<Note>(), n => n.Text.StartsWith("batch "));
        }

        [Fact]
        public void ExtendedDataSpreadsALongValueOverItsParts()
        {
            var store = new ExtendedDataStore(new BestPossibleConnectionContext());
            var value = new string('x', 300000) + "end";

            // Writing "short" first and then 300,003 characters under the same key checks that an
            // update replaces the value whole. The trailing "end" shows the tail was kept.
            store.AddOrUpdateData("TST_KEY", "short");
            store.AddOrUpdateData("TST_KEY", value);
            Assert.Equal(value, store.GetData("TST_KEY"));

            store.RemoveData("TST_KEY");
            // After removal GetData returns an empty string, not null.
            Assert.Equal(string.Empty, store.GetData("TST_KEY"));
        }

        [Fact]
        public void ObjectFileRoundTrips()
        {
            var helper = new B1ObjectFileHelper(new BestPossibleConnectionContext());
            // A GUID gives each run its own file, which is deleted right after reading.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");

            helper.WriteFile(new TestItem { Code = "F1", Name = "File item", Quantity = 7, Active = true }, path);
            var read = helper.ReadFile<TestItem>(path);
            File.Delete(path);

            // Strings, the integer and the bool must all survive the XML round trip.
            Assert.Equal(("F1", "File item", 7, true), (read.Code, read.Name, read.Quantity, read.Active));
        }

        [Fact]
        public void UserObjectIsAddedUpdatedAndRemoved()
        {
            // The discarded value only forces the Lazy, so the UDO exists before entries are
            // added.
            _ = KeyAndUdoCreated.Value;
            var item = new TestItem { Code = "I1", Name = "Item", Quantity = 3, Active = true };

            // AddUdoEntry returns the entry's code.
            Assert.Equal("I1", B1UserObject.AddUdoEntry(item));
            item.Quantity = 5;
            B1UserObject.UpdateUdoEntry(item);

            var udo = new B1UserObjectMasterData("TST_ITEMS");
            udo.GetByKey("I1");
            Assert.Equal(5, udo["U_TST_QTY"].ValueAsInteger);
            // The bool property is stored as "Y".
            Assert.Equal("Y", udo["U_TST_ACTIVE"].ValueAsString);
            Assert.True(udo.GetList().Count > 0);

            B1UserObject.RemoveUdoEntry(item);
            Assert.False(udo.ExistRecord("I1"));
        }

        [Fact]
        public void AutoCodeWithNamesFollowsTheCodesWhenNoNameIsANumber()
        {
            var metadataChanges = false;
            UserDefinedTables.Add("TST_CODES", "Test codes", BoUTBTableType.bott_NoObject, ref metadataChanges);
            Assert.True(new B1UserTable("TST_CODES") { Code = "00000041", Name = "forty-one" }.Add());

            // The next code is the highest existing code plus one, padded to eight digits: 41 + 1
            // gives "00000042". The name "forty-one" is not a number, so it adds no higher value.
            Assert.Equal("00000042", new B1UserTable("TST_CODES").GetNextAutoCodeWithLeadingZeroes(true));
        }

        [Fact]
        public void ObjectFileKeepsAOneDigitMinute()
        {
            var helper = new B1ObjectFileHelper(new BestPossibleConnectionContext());
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            helper.WriteFile(new TimedEntry { Code = "T1", Time = new B1Time(9, 5) }, path);
            var read = helper.ReadFile<TimedEntry>(path);
            File.Delete(path);

            // The minute 5 must keep its leading zero after the XML round trip.
            Assert.Equal("09:05", read.Time.ToString());
        }

        [Fact]
        public void ChildTableRequestedTogetherWithAChangedFlagIsAdded()
        {
            var changes = false;
            UserDefinedTables.Add("TST_HEAD", "Test head", BoUTBTableType.bott_MasterData, ref changes);
            UserDefinedTables.Add("TST_HLINE", "Test head lines", BoUTBTableType.bott_MasterDataLines, ref changes);
            UserDefinedObjects.AddMasterDataUdo("TST_HEAD", "Test head", "TST_HEAD", false, true, false, null, ref changes);

            // The second call passes a child table list and a different fifth argument, while
            // changes is already true from the calls before.
            UserDefinedObjects.AddMasterDataUdo("TST_HEAD", "Test head", "TST_HEAD", false, false, false, null,
                new UserDefinedObjectsLines { { "TST_HLINE", null } }, ref changes);

            // Exactly one UDO1 row must link TST_HLINE to TST_HEAD after the second call.
            Assert.Equal(1, _data.GetValueAsInteger("SELECT COUNT(*) FROM UDO1 WHERE Code = 'TST_HEAD' AND TableName = 'TST_HLINE'"));
        }

        [Fact]
        public void ChangingCanDeleteKeepsLoggingOn()
        {
            var changes = false;
            UserDefinedTables.Add("TST_LOGD", "Test logged", BoUTBTableType.bott_MasterData, ref changes);
            UserDefinedObjects.AddMasterDataUdo("TST_LOGD", "Test logged", "TST_LOGD", false, true, false, null, "TST_ALOGD", ref changes);
            // The second call changes only the fifth argument, which the test name calls
            // CanDelete. The log table name stays TST_ALOGD.
            UserDefinedObjects.AddMasterDataUdo("TST_LOGD", "Test logged", "TST_LOGD", false, false, false, null, "TST_ALOGD", ref changes);

            // CanLog must still be "Y" after that change.
            Assert.Equal("Y", _data.GetValueAsString("SELECT CanLog FROM OUDO WHERE Code = 'TST_LOGD'"));
        }

        [Fact]
        public void RemovedUdoIsCreatedAgain()
        {
            var changes = false;
            UserDefinedTables.Add("TST_GONE", "Test removed", BoUTBTableType.bott_MasterData, ref changes);
            UserDefinedObjects.AddMasterDataUdo("TST_GONE", "Test removed", "TST_GONE", false, true, false, null, ref changes);
            UserDefinedObjects.Remove("TST_GONE", ref changes);
            // This add runs after the UDO was removed. It must create the UDO again, and exactly
            // one OUDO row may remain.
            UserDefinedObjects.AddMasterDataUdo("TST_GONE", "Test removed", "TST_GONE", false, true, false, null, ref changes);

            Assert.Equal(1, _data.GetValueAsInteger("SELECT COUNT(*) FROM OUDO WHERE Code = 'TST_GONE'"));
        }

        [Fact]
        public void KeyAddedWithALowerCaseNameIsFoundWithoutAReload()
        {
            var changes = false;
            UserDefinedTables.Add("TST_KEYS", "Test keys", BoUTBTableType.bott_NoObject, ref changes);
            UserDefinedFields.AddAlphaRegular("TST_KEYS", "TST_REF", "Reference", 20, ref changes);
            // The key name is given in lower case. ExistKey must find it under that spelling
            // without any cache being cleared first.
            UserDefinedKeys.Add("tst_ref", "@TST_KEYS", "U_TST_REF", false, ref changes);

            Assert.True(UserDefinedKeys.ExistKey("TST_KEYS", "tst_ref"));
        }

        [Fact]
        public void ComboboxTextsAreFoundByTheirIntKeys()
        {
            // The new items are not stored anywhere visible here. The lookups below still find
            // their texts by int key through fresh Currency and PaymentMethod instances.
            new Currency.InnerItem("-999", "- All Currencies -");
            new PaymentMethod.InnerItem("-998", "- All payment methods -");

            Assert.Equal("- All Currencies -", new Currency().GetTextFromKey(-999));
            Assert.Equal("- All payment methods -", new PaymentMethod().GetTextFromKey(-998));
        }
    }
}
