/*
 * Typed DataTable for the categories table: declares its three columns and makes the table build
 * CategoriesRow objects.
 */
using System.Data;

namespace CategoriesBE
{
    public class CategoriesDataTable : DataTable
    {
        public readonly DataColumn categorynameColumn;
        public readonly DataColumn descriptionColumn;

        public CategoriesDataTable()
            : base("categories")
        {
            this.Columns.Add("categoryid", typeof(int));
            this.categorynameColumn = this.Columns.Add("categoryname", typeof(string));
            this.descriptionColumn = this.Columns.Add("description", typeof(string));
        }

        /// <summary>
        /// DataTable calls this whenever it creates a row, so every row of this table is a
        /// CategoriesRow.
        /// </summary>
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
