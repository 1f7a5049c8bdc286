/*
 * Integration tests against the backend database through the categories editor. xUnit builds a new
 * instance per test, so each test gets two zq rows from the constructor, removed in Dispose, and
 * drives the grid through its filter boxes and a simulated double-click.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Npgsql;
using PsgBase;
using Xunit;

public class Tests : IDisposable
{
    public Tests()
    {
        Sql("INSERT INTO categories (categoryname, description) VALUES ('zq tea', 'hot'), ('zq tofu', 'it''s soy')");
    }

    public void Dispose()
    {
        Sql("DELETE FROM categories WHERE categoryname LIKE 'zq%'");
    }

    [Fact]
    public void Browse()
    {
        DataGridView grid = Open(new ViewGrid(typeof(Categories.Categories)), "").grid;
        Assert.Equal(new[] { "Category", "Description" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
        Assert.Contains(grid.Rows.Cast<DataGridViewRow>(), r => "it's soy".Equals(r.Cells[1].Value));
    }

    [Fact]
    public void FilterMatchesBothBoxesAndTakesQuotes()
    {
        // zq t in the first box matches both rows; it's in the second box leaves tofu, and zq te
        // in the first then leaves none, as terms are ANDed.
        ViewGrid view = Open(new ViewGrid(typeof(Categories.Categories)), "zq t");
        view.filters.Controls[3].Text = "it's";
        Assert.Equal("zq tofu", view.grid.Rows.Cast<DataGridViewRow>().Single().Cells[0].Value);
        view.filters.Controls[1].Text = "zq te";
        Assert.Equal(0, view.grid.Rows.Count);
    }

    [Fact]
    public void EditSaves()
    {
        EventHandler edit = null;
        // Pick's ShowDialog blocks the test, so this runs from the modal loop's first idle,
        // unhooking itself to fire once, then renames the row and clicks Save.
        edit = (sender, e) =>
        {
            Application.Idle -= edit;
            Form form = Application.OpenForms.OfType<Categories.Categories>().Single();
            form.Controls.Find("edCategory", true)[0].Text = "zq coffee";
            form.Controls.OfType<Button>().Single().PerformClick();
        };
        Application.Idle += edit;
        // After save and reload the renamed row no longer matches zq te, so the filtered grid is
        // empty.
        Assert.Equal(0, Open(new ViewGrid(typeof(Categories.Categories)), "zq te", true).grid.Rows.Count);
        Assert.Equal("hot", Sql("SELECT description FROM categories WHERE categoryname = 'zq coffee'"));
    }

    [Fact]
    public void LookupHandsOnKeyAndDisplay()
    {
        LookupGrid lookup = (LookupGrid)Open(new LookupGrid(typeof(Categories.Categories)), "zq to", true);
        Assert.Equal(DialogResult.OK, lookup.DialogResult);
        Assert.Equal("zq tofu", lookup.Display);
        Assert.Equal(Sql("SELECT categoryid FROM categories WHERE categoryname = 'zq tofu'"), lookup.Key);
    }

    private static ViewGrid Open(ViewGrid view, string filter, bool pick = false)
    {
        view.Show();
        view.filters.Controls[1].Text = filter;
        if (pick)
        {
            // OnCellDoubleClick is protected, so reflection raises the event for row 0, the first
            // row the filter leaves.
            typeof(DataGridView).GetMethod("OnCellDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view.grid, new object[] { new DataGridViewCellEventArgs(0, 0) });
        }
        return view;
    }

    private static object Sql(string sql)
    {
        using (NpgsqlConnection connection = Base.Connect())
        {
            connection.Open();
            // ExecuteScalar returns the first column of the first row, used here for single-value
            // lookups.
            return new NpgsqlCommand(sql, connection).ExecuteScalar();
        }
    }
}
