using System;
using System.Data;

namespace CategoriesBE
{
    public class CategoriesDataTable : DataTable
    {
        public CategoriesDataTable()
            : base("categories")
        {
            this.Columns.Add("categoryid", typeof(int));
            this.categorynameColumn = this.Columns.Add("categoryname", typeof(string));
            this.descriptionColumn = this.Columns.Add("description", typeof(string));
        }

        public DataColumn categorynameColumn { get; private set; }

        public DataColumn descriptionColumn { get; private set; }

        protected override Type GetRowType()
        {
            return typeof(CategoriesRow);
        }

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            return new CategoriesRow(builder);
        }
    }

    public class CategoriesRow : DataRow
    {
        internal CategoriesRow(DataRowBuilder builder)
            : base(builder)
        {
        }
    }
}
