/*
 * Runs B1Recordset and B1RecordsetCommand against the add-on's connected company. It covers typed
 * reads of parameters, empty results, failing SQL, commit and rollback, walking rows twice, and
 * the SQL text built for HANA. The HANA tests change two global settings only inside OnHana, which
 * restores them afterwards so the rest of the shared collection is unaffected.
 */
using System;
using System.Linq;
using SBO.DI;
using SBO.Tests.Support;
using Xunit;

#pragma warning disable 618 // B1Recordset is marked obsolete but is the project's recordset

namespace SBO.Tests.DataAccess
{
    [Collection(AddonCollection.Name)]
    public class RecordsetTests
    {
        public RecordsetTests(AddonFixture addon)
        {
        }

        [Fact]
        public void CommandPassesParametersAndFieldsReadTyped()
        {
            var command = new B1RecordsetCommand("SELECT @Text AS T, @Number AS N, @Amount AS A, @Day AS D");
            // The apostrophe in O'Neil must come back unchanged without the caller escaping it.
            command.AddParameter("@Text", "O'Neil");
            command.AddParameter("@Number", 42);
            command.AddParameter("@Amount", 12.5);
            command.AddParameter("@Day", new DateTime(2024, 2, 29, 13, 45, 0));

            var recordset = command.Execute();

            Assert.Equal(1, recordset.RecordCount);
            Assert.Equal("O'Neil", recordset.GetValueAsString("T"));
            Assert.Equal(42, recordset.GetValueAsInteger("N"));
            Assert.Equal(12.5, recordset.GetValueAsDouble("A"));
            // The 13:45 time part is absent from the expected value, so GetValueAsDateTime returns
            // the date alone.
            Assert.Equal(new DateTime(2024, 2, 29), recordset.GetValueAsDateTime("D"));
        }

        [Fact]
        public void EmptyResultIsAtEndAndReadsAsDefaults()
        {
            var recordset = B1Recordset.DoQuery("SELECT Code FROM [@EXA_NOTES] WHERE Code = 'none'");

            // A query with no rows starts at EoF. The array and integer helpers then give an empty
            // array and 0 instead of throwing.
            Assert.True(recordset.EoF);
            Assert.Equal(0, recordset.RecordCount);
            Assert.Empty(B1Recordset.GetArrayAsStrings("SELECT Code FROM [@EXA_NOTES] WHERE Code = 'none'"));
            Assert.Equal(0, B1Recordset.GetIntegerValueFromSQL("SELECT Code FROM [@EXA_NOTES] WHERE Code = 'none'"));
        }

        [Fact]
        public void FailingQueryNamesItsSql()
        {
            var error = Assert.Throws<Exception>(() => B1Recordset.DoQuery("SELECT Code FROM [@NO_SUCH_TABLE]"));

            // The message starts with the failing SQL followed by " (". The text inside the
            // parentheses is not checked.
            Assert.StartsWith("Could not execute SQL: SELECT Code FROM [@NO_SUCH_TABLE] (", error.Message);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TransactionCommitKeepsAndRollbackDrops(bool commit)
        {
            // The codes "TXTrue" and "TXFalse" keep the two cases from colliding on one key.
            // GetByKey afterwards finds the record only when the add was committed.
            var code = "TX" + commit;
            Transactions.Start();
            Assert.True(Transactions.InTransAction);
            var table = new B1UserTable("EXA_NOTES") { Code = code, Name = code };
            Assert.True(table.Add());

            if (commit) Transactions.EndAndCommit();
            else Transactions.EndAndRollback();

            Assert.False(Transactions.InTransAction);
            Assert.Equal(commit, new B1UserTable("EXA_NOTES").GetByKey(code));
        }

        [Fact]
        public void RowsCanBeWalkedTwice()
        {
            var recordset = B1Recordset.DoQuery("SELECT CurrCode FROM OCRN ORDER BY CurrCode");
            // Rows can be enumerated again from the start. Both passes must give the same ordered
            // list of more than one currency.
            var first = recordset.Rows.Select(r => r.GetValueAsString("CurrCode")).ToList();
            var second = recordset.Rows.Select(r => r.GetValueAsString("CurrCode")).ToList();

            Assert.True(first.Count > 1);
            Assert.Equal(first, second);
        }

        [Fact]
        public void MoveLastReadsTheLastRow()
        {
            var recordset = B1Recordset.DoQuery("SELECT CurrCode FROM OCRN ORDER BY CurrCode");
            var all = B1Recordset.GetArrayAsStrings("SELECT CurrCode FROM OCRN ORDER BY CurrCode");

            // After MoveLast the recordset sits on the last row, not past it, and one more
            // MoveNext reaches EoF.
            recordset.MoveLast();

            Assert.False(recordset.EoF);
            Assert.Equal(all.Last(), recordset.GetValueAsString("CurrCode"));
            recordset.MoveNext();
            Assert.True(recordset.EoF);
        }

        [Fact]
        public void HanaCommandIsTranslatedOnEverySecondRunToo()
        {
            OnHana(() =>
            {
                var command = new B1RecordsetCommand("SELECT TOP 1 CurrCode FROM OCRN WHERE CurrCode = @Code");
                command.AddParameter("@Code", "EUR");

                // The second text must equal the first, so building the SQL may not change what
                // the next call to GetSqlToExecute sees.
                var first = command.GetSqlToExecute().ToString();

                Assert.Equal(first, command.GetSqlToExecute().ToString());
            });
        }

        [Fact]
        public void HanaParameterValueThatLooksLikeAParameterIsKept()
        {
            OnHana(() =>
            {
                var command = new B1RecordsetCommand("SELECT CurrCode FROM OCRN WHERE CurrName = @Name OR CurrCode = @Code");
                // The value of @Name is itself the text "@Code". It must appear as the literal
                // N'@Code' and not be replaced again by @Code's value.
                command.AddParameter("@Name", "@Code");
                command.AddParameter("@Code", "EUR");

                var sql = command.GetSqlToExecute().ToString();

                Assert.Contains("= N'@Code' OR", sql);
                Assert.EndsWith("= N'EUR'", sql);
            });
        }

        /// <summary>
        /// Sets the global database type to HANA and the HANA query cache option to None while the
        /// action runs. The finally block restores both even when an assertion fails.
        /// </summary>
        private static void OnHana(Action test)
        {
            var databaseType = SBO.AddonLogic.Addon.CurrentDatabaseType;
            var cacheOption = B1Recordset.QueryCacheOptionsHana;
            try
            {
                SBO.AddonLogic.Addon.CurrentDatabaseType = SAPbobsCOM.BoDataServerTypes.dst_HANADB;
                B1Recordset.QueryCacheOptionsHana = SBO.DataAccess.DI.B1RecordsetHanaQueryCacheOptions.None;
                test();
            }
            finally
            {
                SBO.AddonLogic.Addon.CurrentDatabaseType = databaseType;
                B1Recordset.QueryCacheOptionsHana = cacheOption;
            }
        }
    }
}
