/*
 * Presents a B1DataTable's rows as an enumerable collection. Add, Remove, Clear, Count and Offset
 * are forwarded to the COM IDataRows object, which is fetched from the inner table on first use
 * and reused after that. Enumeration hands out B1DataRow wrappers by position through
 * B1DataRowEnumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SAPbouiCOM;

// ReSharper disable once CheckNamespace
namespace SBO.UI.FormItems
{
    public class B1DataRows : IEnumerable<B1DataRow>
    {
        public B1DataTable InnerB1DataTable { get; private set; }
        
        private IDataRows cachedRows;

        internal B1DataRows(B1DataTable innerB1DataTable)
        {
            this.InnerB1DataTable = innerB1DataTable;
        }

        public void Add(int count = 1)
        {
            this.GetCachedRows().Add(count);
        }

        private IDataRows GetCachedRows()
        {
            return this.cachedRows ?? (this.cachedRows = this.InnerB1DataTable.InnerDataTable.Rows);
        }

        public void Remove(int index)
        {
            this.GetCachedRows().Remove(index);
        }

        public void Clear()
        {
            this.GetCachedRows().Clear();
        }

        public int Count => this.GetCachedRows().Count;

        public int Offset
        {
            get { return this.GetCachedRows().Offset; }
            set { this.GetCachedRows().Offset = value; }
        }

        public IEnumerator<B1DataRow> GetEnumerator()
        {
            // The row count is read once, when enumeration starts. Rows added or removed during a
            // foreach do not change how many steps it takes.
            return new B1DataRowEnumerator(this.InnerB1DataTable, this.Count);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
