/*
 * A small WinForms framework for PostgreSQL table editors. Program runs a ViewGrid for each type
 * marked ViewGridAttribute whose context command equals the first argument. ViewGrid creates
 * editors (Base subclasses) through the constructor taking the grid and hands each one its shared
 * IContext. A throwaway editor's PsgView registers the grid's columns and filter boxes, and the
 * grid loads the whole server table. Double-clicking a row opens a new editor modally with ID set;
 * editors load rows with GetTables, bind controls with BindEdit and write the main table back in
 * Save.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Npgsql;
using PsgIntl;

namespace PsgBase
{
    public class ViewGridAttribute : Attribute
    {
    }

    public class EditorClassAttribute : Attribute
    {
    }

    /// <summary>
    /// One instance lives in each ViewGrid and is handed to every editor it opens through
    /// PsgContext.
    /// </summary>
    public interface IContext
    {
        string PsgFieldKey { get; set; }
        string PsgFieldDisplay { get; set; }
        string PsgCommand { get; set; }
        string PsgServerTableName { get; set; }
    }

    public class Context : IContext
    {
        public string PsgFieldKey { get; set; }
        public string PsgFieldDisplay { get; set; }
        public string PsgCommand { get; set; }
        public string PsgServerTableName { get; set; }
    }

    public class psgLabel : Label
    {
        public Intl PsgIntl { get; set; }
    }

    public class psgTextBox : TextBox
    {
        public string PsgFieldKey { get; set; }
        public string PsgFieldName { get; set; }
        public string PsgFieldType { get; set; }
        public bool PsgNotNull { get; set; }
        public bool PsgNumeric { get; set; }
        public string PsgRegEx { get; set; }
        public string PsgServerTableName { get; set; }
        public string PsgValueKey { get; set; }
    }

    public class Base : Form
    {
        protected Panel panelAntet = new Panel { Dock = DockStyle.Fill };
        protected string alias_name;
        private ViewGrid browser;
        private IContext context;
        private DataTable main;
        /// <summary>
        /// Maps a table name to a key value, filled by AddTable; GetTables runs one query per
        /// entry.
        /// </summary>
        private Dictionary<string, object> tables = new Dictionary<string, object>();

        public Base()
        {
            Button save = new Button { Dock = DockStyle.Bottom, Text = "Save" };
            save.Click += this.Save;
            this.Controls.Add(this.panelAntet);
            this.Controls.Add(save);
        }

        /// <summary>
        /// ViewGrid.Open creates editors through this constructor; ColumnsView and FiltersView need
        /// the browser it stores.
        /// </summary>
        public Base(ViewGrid browser)
            : this()
        {
            this.browser = browser;
        }

        public object ID { get; set; }

        public Intl PsgIntl { get; set; }

        /// <summary>
        /// Each call returns a new, unopened connection built from the backend connection string;
        /// the data adapters open and close it themselves.
        /// </summary>
        public static NpgsqlConnection Connect()
        {
            return new NpgsqlConnection(ConfigurationManager.ConnectionStrings["backend"].ConnectionString);
        }

        public virtual void PsgContext(IContext context)
        {
            this.context = context;
        }

        public virtual void PsgStart()
        {
        }

        public virtual void PsgData(DataTable dt)
        {
        }

        public virtual void PsgBind()
        {
        }

        public virtual void PsgView()
        {
        }

        /// <summary>
        /// PsgStart runs only when the form loads, after ViewGrid.Pick has already set ID, so an
        /// override can read it.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.PsgStart();
        }

        protected void AddTable(string name, object id, string type)
        {
            this.tables[name] = id;
        }

        /// <summary>
        /// For each registered table, selects the rows whose key column (named by the context)
        /// equals the stored value, sets alias_name to the table name so PsgData can tell the
        /// sources apart, and passes the rows on; PsgBind follows once all are loaded, if asked.
        /// </summary>
        protected void GetTables(Base form, bool bind)
        {
            foreach (KeyValuePair<string, object> table in form.tables)
            {
                NpgsqlDataAdapter adapter = new NpgsqlDataAdapter("SELECT * FROM " + table.Key + " WHERE " + form.context.PsgFieldKey + " = @id", Connect());
                adapter.SelectCommand.Parameters.AddWithValue("id", table.Value);
                DataTable dt = new DataTable();
                adapter.Fill(dt);
                form.alias_name = table.Key;
                form.PsgData(dt);
            }
            if (bind)
            {
                form.PsgBind();
            }
        }

        /// <summary>
        /// Copies the fetched rows into the given table and keeps it as the table Save binds and
        /// writes, so it must be called before Save.
        /// </summary>
        protected DataTable SetMainData(DataTable dt, DataTable table)
        {
            table.Merge(dt);
            this.main = table;
            return table;
        }

        /// <summary>
        /// Binds the control's Text to the table's current row; OnPropertyChanged writes every
        /// change into the row at once instead of on leaving the control.
        /// </summary>
        protected void BindEdit(Control edit, DataColumn column)
        {
            edit.DataBindings.Add("Text", column.Table, column.ColumnName, true, DataSourceUpdateMode.OnPropertyChanged);
        }

        protected void ColumnsView(DataColumn column, string caption, int width, ContentAlignment alignment, string style)
        {
            DataGridViewTextBoxColumn view = new DataGridViewTextBoxColumn { DataPropertyName = column.ColumnName, HeaderText = caption, Width = width };
            // The cast relies on both alignment enums giving the nine positions the same numeric
            // values.
            view.DefaultCellStyle.Alignment = (DataGridViewContentAlignment)alignment;
            this.browser.grid.Columns.Add(view);
        }

        /// <summary>
        /// Each filter adds a label and then a box, so the boxes sit at odd indexes of
        /// filters.Controls: the first at 1, the second at 3.
        /// </summary>
        protected void FiltersView(DataColumn column, string caption, string value, int mode, string mask, string style)
        {
            TextBox box = new TextBox { Tag = column.ColumnName };
            box.TextChanged += this.browser.Filter;
            this.browser.filters.Controls.Add(new Label { AutoSize = true, Text = caption });
            this.browser.filters.Controls.Add(box);
        }

        protected string GetIntl(Intl intl)
        {
            return intl.ToString();
        }

        private void Save(object sender, EventArgs e)
        {
            // Pushes an edit still pending in the bound controls into the row before the adapter
            // looks for changed rows.
            this.BindingContext[this.main].EndCurrentEdit();
            NpgsqlDataAdapter adapter = new NpgsqlDataAdapter("SELECT * FROM " + this.context.PsgServerTableName, Connect());
            // The builder attaches to the adapter and generates its insert, update and delete
            // commands from this SELECT.
            new NpgsqlCommandBuilder(adapter);
            adapter.Update(this.main);
            this.Close();
        }
    }

    public class ViewGrid : Form
    {
        /// <summary>
        /// AutoGenerateColumns is off, so only columns added through ColumnsView appear.
        /// </summary>
        internal DataGridView grid = new DataGridView { AllowUserToAddRows = false, AutoGenerateColumns = false, Dock = DockStyle.Fill, ReadOnly = true };
        internal FlowLayoutPanel filters = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Top };
        protected IContext context = new Context();
        private DataTable table = new DataTable();
        private Type editor;

        public ViewGrid(Type editor)
        {
            this.editor = editor;
            this.grid.CellDoubleClick += this.grid_CellDoubleClick;
            this.ClientSize = new Size(480, 360);
            this.Controls.Add(this.grid);
            this.Controls.Add(this.filters);
            // PsgView on this editor fills columns, filters and the title; Reload comes after Open
            // so the editor's PsgContext has had the shared context before the table name is read.
            Base form = this.Open();
            form.PsgView();
            this.Text = form.Text;
            this.Reload();
            this.grid.DataSource = this.table.DefaultView;
        }

        internal void Filter(object sender, EventArgs e)
        {
            // One LIKE term per non-empty box, joined with AND; no terms gives an empty filter
            // that shows all rows. Brackets, * and % are wrapped in brackets to match literally
            // and quotes are doubled, so it's becomes [column] LIKE '%it''s%'.
            this.table.DefaultView.RowFilter = string.Join(" AND ", this.filters.Controls.OfType<TextBox>().Where(box => box.Text != "")
                .Select(box => "[" + box.Tag + "] LIKE '%" + Regex.Replace(box.Text, @"[\[\]*%]", "[$0]").Replace("'", "''") + "%'"));
        }

        protected virtual void Pick(DataRow row)
        {
            // ShowDialog blocks until the editor closes, then the table is refetched so saved
            // changes show.
            Base form = this.Open();
            form.ID = row[this.context.PsgFieldKey];
            form.ShowDialog(this);
            this.Reload();
        }

        private Base Open()
        {
            Base form = (Base)Activator.CreateInstance(this.editor, this);
            form.PsgContext(this.context);
            return form;
        }

        private void Reload()
        {
            // Clearing first keeps Fill from appending a second copy of the rows.
            this.table.Clear();
            new NpgsqlDataAdapter("SELECT * FROM " + this.context.PsgServerTableName, Base.Connect()).Fill(this.table);
        }

        private void grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A header double-click has RowIndex -1 and is ignored.
            if (e.RowIndex >= 0)
            {
                this.Pick(((DataRowView)this.grid.Rows[e.RowIndex].DataBoundItem).Row);
            }
        }
    }

    public class LookupGrid : ViewGrid
    {
        public LookupGrid(Type editor)
            : base(editor)
        {
        }

        public object Key { get; private set; }

        public string Display { get; private set; }

        protected override void Pick(DataRow row)
        {
            // Records the row's key and display text instead of opening an editor; setting
            // DialogResult ends a modal ShowDialog.
            this.Key = row[this.context.PsgFieldKey];
            this.Display = row[this.context.PsgFieldDisplay].ToString();
            this.DialogResult = DialogResult.OK;
        }
    }

    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            foreach (Type type in typeof(Program).Assembly.GetTypes())
            {
                if (type.IsDefined(typeof(ViewGridAttribute), false))
                {
                    // A fresh context per type lets that type's PsgContext set the PsgCommand
                    // compared with the first argument.
                    Context context = new Context();
                    ((Base)Activator.CreateInstance(type)).PsgContext(context);
                    if (context.PsgCommand == args[0])
                    {
                        Application.Run(new ViewGrid(type));
                    }
                }
            }
        }
    }
}
