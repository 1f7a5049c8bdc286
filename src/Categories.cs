/*
 * A Windows Forms editor for category records, built on Base, with two text boxes for a category's
 * name and description. PsgContext names the key field, display field and server table. PsgStart
 * registers the "categories" table under the current ID and requests it. PsgData then swaps in the
 * returned typed table and keeps its first row. PsgBind and PsgView work on whatever table the
 * field holds at the time, so they see loaded data only after PsgData has run.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using PsgIntl;
using PsgBase;
using CategoriesBE;

namespace Categories
{
    [ViewGrid]
    [EditorClass]
    public class Categories : Base
    {
        private psgLabel label2;
        private psgTextBox edDescription;

        private psgLabel label1;
        private psgTextBox edCategory;
        /// <summary>
        /// Starts as an empty typed table so that it can be passed to SetMainData, and so that
        /// bindings have columns before any data arrives.
        /// </summary>
        private CategoriesDataTable table = new CategoriesDataTable();
        private CategoriesRow rowA = null;
        private System.ComponentModel.IContainer components = null;

        public Categories()
        {
            InitializeComponent();
        }

        public Categories (ViewGrid _browser): base (_browser)
        {
            InitializeComponent();
        }

        public Categories(PsgBase.LookupGrid _search)
            : base(_search)
        {
            InitializeComponent();

        }

        public override void PsgContext(IContext context)
        {
            base.PsgContext(context);

            context.PsgFieldKey = "categoryid";
            context.PsgFieldDisplay = "categoryname";

            context.PsgCommand = "categories";
            context.PsgServerTableName = "categories";

        }


        #region BASE



        public override void PsgStart()
        {
            base.PsgStart();

            AddTable("categories", base.ID, "C");
            GetTables(this, true);
        }



        public override void PsgData(DataTable dt)
        {
            base.PsgData(table);
            // The alias is matched without regard to case, and any other alias is ignored.
            switch (alias_name.ToUpper())
            {
                case "CATEGORIES":
                    {
                        this.table = (CategoriesDataTable)SetMainData(dt, table);

                        // Rows[0] throws if the returned table has no rows.
                        rowA = (CategoriesRow)this.table.Rows[0];
                        break;
                    }
            }
        }



        public override void PsgBind()
        {

            // The text boxes are bound to the columns of the table instance that the field holds
            // at the time of this call.
            BindEdit(edCategory, this.table.categorynameColumn);
            BindEdit(edDescription, this.table.descriptionColumn);

            base.PsgBind();
        }



        public override void PsgView()
        {
            base.PsgView();
            ColumnsView(this.table.categorynameColumn, GetIntl(Intl.Category), 150, ContentAlignment.MiddleLeft, "default");
            ColumnsView(this.table.descriptionColumn, GetIntl(Intl.Description), 250, ContentAlignment.MiddleLeft, "default");
            FiltersView(this.table.categorynameColumn, GetIntl(Intl.Category), "", 0, "", "default");
            FiltersView(this.table.descriptionColumn, GetIntl(Intl.Description), "", 0, "", "default");
        }
        #endregion BASE

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so this branch only runs if something
            // else sets it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The category name is limited to 15 characters, and the description box is multiline with
        /// a vertical scroll bar.
        /// </summary>
        private void InitializeComponent()
        {
            this.label2 = new PsgBase.psgLabel();
            this.edDescription = new PsgBase.psgTextBox();
            this.label1 = new PsgBase.psgLabel();
            this.edCategory = new PsgBase.psgTextBox();
            this.panelAntet.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelAntet
            // 
            this.panelAntet.Controls.Add(this.label1);
            this.panelAntet.Controls.Add(this.edCategory);
            this.panelAntet.Controls.Add(this.label2);
            this.panelAntet.Controls.Add(this.edDescription);
            this.panelAntet.Size = new System.Drawing.Size(376, 207);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(35, 77);
            this.label2.Name = "label2";
            this.label2.PsgIntl = Intl.Description;
            this.label2.Size = new System.Drawing.Size(60, 13);
            this.label2.TabIndex = 12;
            this.label2.Text = "Description";
            // 
            // edDescription
            // 
            this.edDescription.Location = new System.Drawing.Point(38, 93);
            this.edDescription.Multiline = true;
            this.edDescription.Name = "edDescription";
            this.edDescription.PsgFieldKey = "categoryid";
            this.edDescription.PsgFieldName = "description";
            this.edDescription.PsgFieldType = "C";
            this.edDescription.PsgNotNull = false;
            this.edDescription.PsgNumeric = false;
            this.edDescription.PsgRegEx = "";
            this.edDescription.PsgServerTableName = "Categories";
            this.edDescription.PsgValueKey = "";
            this.edDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.edDescription.Size = new System.Drawing.Size(291, 69);
            this.edDescription.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(35, 23);
            this.label1.Name = "label1";
            this.label1.PsgIntl = Intl.Category;
            this.label1.Size = new System.Drawing.Size(49, 13);
            this.label1.TabIndex = 11;
            this.label1.Text = "Category";
            // 
            // edCategory
            // 
            this.edCategory.Location = new System.Drawing.Point(38, 39);
            this.edCategory.MaxLength = 15;
            this.edCategory.Name = "edCategory";
            this.edCategory.PsgFieldKey = "categoryid";
            this.edCategory.PsgFieldName = "categoryname";
            this.edCategory.PsgFieldType = "C";
            this.edCategory.PsgNotNull = false;
            this.edCategory.PsgNumeric = false;
            this.edCategory.PsgRegEx = "";
            this.edCategory.PsgServerTableName = "Categories";
            this.edCategory.PsgValueKey = "";
            this.edCategory.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.edCategory.Size = new System.Drawing.Size(291, 20);
            this.edCategory.TabIndex = 0;
            // 
            // Categories
            // 
            this.ClientSize = new System.Drawing.Size(376, 207);
            this.Name = "Categories";
            this.PsgIntl = Intl.Category;
            this.Text = "Category";
            this.panelAntet.ResumeLayout(false);
            this.panelAntet.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
