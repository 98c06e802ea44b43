/*
 * Checks the DataTable helpers of CommonUtil against small tables built in memory. Each test uses
 * the same two-column table shape and reads results back as plain arrays, so the assertions
 * compare values in row order. The tests fix how the helpers behave on empty input, unknown
 * columns, DBNull values and differing schemas. They also check whether a helper returns its
 * input, a new table, or a copy that leaves the source untouched.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using ClassLibrary1;
using Xunit;

public class CommonUtilTests
{
    /// <summary>
    /// Builds a table with an int Id column and a string Name column set to "n" followed by the id,
    /// so a row's origin shows in its Name.
    /// </summary>
    static DataTable Table(params object[] ids)
    {
        DataTable table = new DataTable();
        table.Columns.Add("Id", typeof(int));
        table.Columns.Add("Name", typeof(string));
        foreach (object id in ids)
            table.Rows.Add(id, "n" + id);
        return table;
    }

    /// <summary>
    /// Returns one column's values in row order as boxed objects, so xUnit compares them item by
    /// item with literal arrays, DBNull.Value included.
    /// </summary>
    static object[] Column(DataTable table, string name)
    {
        return table.Rows.Cast<DataRow>().Select(row => row[name]).ToArray();
    }

    [Fact]
    public void CompareTwoDataTableByPrimaryKey_KeepsRowsWhoseKeyIsInOneTableOnly()
    {
        // Keys 2 and 3 occur in both tables, so only 1 from the first table and 4 from the second
        // are left, in that order.
        DataTable result = CommonUtil.CompareTwoDataTableByPrimaryKey(Table(1, 2, 3), Table(2, 3, 4), "Id");

        Assert.Equal(new object[] { 1, 4 }, Column(result, "Id"));
        // The second result row carries "n4", so the whole row from the second table is kept, not
        // just its key.
        Assert.Equal("n4", result.Rows[1]["Name"]);
    }

    [Fact]
    public void CompareTwoDataTableByPrimaryKey_EmptySidesAndOtherShapes()
    {
        DataTable full = Table(1), empty = Table();

        // Assert.Same requires the very same instance, so when one side has no rows the other
        // table is handed back rather than copied.
        Assert.Same(full, CommonUtil.CompareTwoDataTableByPrimaryKey(full, empty, "Id"));
        Assert.Same(full, CommonUtil.CompareTwoDataTableByPrimaryKey(empty, full, "Id"));
        Assert.Empty(CommonUtil.CompareTwoDataTableByPrimaryKey(empty, Table(), "Id").Rows);

        DataTable wider = Table(1);
        wider.Columns.Add("Extra");
        // xUnit's Assert.Throws demands exactly System.Exception, not a subclass, for tables whose
        // columns differ.
        Assert.Throws<Exception>(() => CommonUtil.CompareTwoDataTableByPrimaryKey(full, wider, "Id"));
    }

    [Fact]
    public void BuildDataTableWithRowCollection_CopiesTheSchemaWithTheGivenRows()
    {
        DataTable source = Table(1, 2, 3);

        DataTable fromCollection = CommonUtil.BuildDataTableWithRowCollection(source, source.Rows);
        // DataTable.Select returns a DataRow[], so this call covers the array form next to the
        // DataRowCollection form above.
        DataTable fromSelect = CommonUtil.BuildDataTableWithRowCollection(source, source.Select("Id > 1"));

        Assert.NotSame(source, fromCollection);
        Assert.Equal(new object[] { 1, 2, 3 }, Column(fromCollection, "Id"));
        Assert.Equal(new object[] { 2, 3 }, Column(fromSelect, "Id"));
        Assert.Equal(typeof(int), fromSelect.Columns["Id"].DataType);
        // The source still has three rows, so the rows are copied into the new table rather than
        // moved out of their own table.
        Assert.Equal(3, source.Rows.Count);

        // A schema-only clone as the first argument gives the same result, so that argument
        // supplies the columns and the rows come only from the second.
        Assert.Equal(new object[] { 1, 2, 3 }, Column(CommonUtil.BuildDataTableWithRowCollection(source.Clone(), source.Rows), "Id"));
        Assert.Equal(new object[] { 2, 3 }, Column(CommonUtil.BuildDataTableWithRowCollection(source.Clone(), source.Select("Id > 1")), "Id"));
    }

    [Fact]
    public void getDifferentRowsByPrimaryKey_ListsEachRunOfEqualKeysOnce()
    {
        // For keys 1, 1, 2, 3, 3 each key appears once in the result, as a string.
        Assert.Equal(new[] { "1", "2", "3" }, CommonUtil.getDifferentRowsByPrimaryKey(Table(1, 1, 2, 3, 3), "Id"));
        Assert.Empty(CommonUtil.getDifferentRowsByPrimaryKey(Table(), "Id"));
    }

    [Fact]
    public void ExtractColumnOfDataTable_WithAndWithoutRepeats()
    {
        // Id 1 appears twice, so the plain extract keeps three rows and the distinct one keeps
        // two, in first-seen order.
        DataTable source = Table(1, 2, 1);

        DataTable all = CommonUtil.ExtractColumnOfDataTable("Id", source);
        DataTable distinct = CommonUtil.ExtractColumnOfDataTableSansDoublon("Id", source);

        Assert.Equal(new object[] { 1, 2, 1 }, Column(all, "Id"));
        Assert.Equal(new object[] { 1, 2 }, Column(distinct, "Id"));
        Assert.Single(distinct.Columns);
        Assert.Equal(typeof(int), distinct.Columns["Id"].DataType);
        // An unknown column name yields a table with no columns instead of an exception.
        Assert.Empty(CommonUtil.ExtractColumnOfDataTable("Unknown", source).Columns);
        Assert.Empty(CommonUtil.ExtractColumnOfDataTableSansDoublon("Unknown", source).Columns);

        DataTable withNull = Table(1, DBNull.Value);
        Assert.Equal(new object[] { 1, DBNull.Value }, Column(CommonUtil.ExtractColumnOfDataTable("Id", withNull), "Id"));
        Assert.Equal(new object[] { 1, DBNull.Value }, Column(CommonUtil.ExtractColumnOfDataTableSansDoublon("Id", withNull), "Id"));

        // The value carries 250 milliseconds, so equality shows that both extracts keep the exact
        // DateTime.
        DataTable dates = new DataTable();
        dates.Columns.Add("At", typeof(DateTime));
        dates.Rows.Add(new DateTime(2020, 3, 4, 10, 30, 0, 250));
        Assert.Equal(Column(dates, "At"), Column(CommonUtil.ExtractColumnOfDataTable("At", dates), "At"));
        Assert.Equal(Column(dates, "At"), Column(CommonUtil.ExtractColumnOfDataTableSansDoublon("At", dates), "At"));
    }

    [Fact]
    public void getSortedDataTable_ByNameAndByIndex()
    {
        DataTable source = Table(2, 3, 1);

        Assert.Equal(new object[] { 1, 2, 3 }, Column(CommonUtil.getSortedDataTableByName(source, "Id", "ASC"), "Id"));
        // Index 1 is the Name column, so sorting it descending gives "n3", "n2", "n1".
        Assert.Equal(new object[] { "n3", "n2", "n1" }, Column(CommonUtil.getSortedDataTableByIndex(source, 1, "DESC"), "Name"));
        // The source keeps its order 2, 3, 1, so both sorts return a new table.
        Assert.Equal(new object[] { 2, 3, 1 }, Column(source, "Id"));
    }

    [Fact]
    public void getReplaceHeaderTextColumns_RenamesMappedColumnsAndDropsTheOthers()
    {
        DataTable table = Table(7);
        table.Columns.Add("Extra");
        // Keys are the wanted column names and values are the current ones. Extra has no entry, so
        // it is dropped.
        Hashtable finalToCurrent = new Hashtable { { "Code", "Id" }, { "Label", "Name" } };

        DataTable result = CommonUtil.getReplaceHeaderTextColumns(table, finalToCurrent);

        Assert.Equal(new[] { "Code", "Label" }, result.Columns.Cast<DataColumn>().Select(c => c.ColumnName).OrderBy(n => n));
        Assert.Equal(7, result.Rows[0]["Code"]);
        Assert.Equal("n7", result.Rows[0]["Label"]);

        // A mapping to a column that does not exist adds nothing, and the unmapped Name column is
        // still removed.
        DataTable renamed = CommonUtil.getReplaceHeaderTextColumns(Table(7), new Hashtable { { "Code", "Id" }, { "Gone", "Missing" } });
        Assert.Equal(new[] { "Code" }, renamed.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
    }

    [Fact]
    public void getDifferentValuesOfColumns_GivesEachValueOnce()
    {
        ArrayList values = CommonUtil.getDifferentValuesOfColumns(Table(1, 2, 1), "Id");

        // The order of the distinct values is not fixed, so they are sorted before comparing.
        Assert.Equal(new[] { "1", "2" }, values.Cast<string>().OrderBy(v => v));
        Assert.Empty(CommonUtil.getDifferentValuesOfColumns(Table(1), "Unknown"));
    }

    [Fact]
    public void EmptinessChecks()
    {
        Assert.True(CommonUtil.IsCollectionEmpty(null));
        Assert.True(CommonUtil.IsCollectionEmpty(new int[0]));
        Assert.False(CommonUtil.IsCollectionEmpty(new[] { 1 }));

        Assert.True(CommonUtil.IsEnumerableEmpty(null));
        Assert.True(CommonUtil.IsEnumerableEmpty(Enumerable.Empty<int>()));
        Assert.False(CommonUtil.IsEnumerableEmpty(Enumerable.Range(0, 1)));

        DataSet dataSet = new DataSet();
        Assert.True(CommonUtil.IsDataSetEmpty(null));
        Assert.True(CommonUtil.IsDataSetEmpty(dataSet));
        dataSet.Tables.Add(Table());
        // A data set that holds one table with no rows already counts as non-empty, so only the
        // number of tables is judged.
        Assert.False(CommonUtil.IsDataSetEmpty(dataSet));

        Assert.True(CommonUtil.IsTableEmpty(null));
        Assert.True(CommonUtil.IsTableEmpty(Table()));
        Assert.False(CommonUtil.IsTableEmpty(Table(1)));

        Assert.True(CommonUtil.IsRowsEmpty(null));
        Assert.True(CommonUtil.IsRowsEmpty(new DataRow[0]));
        Assert.False(CommonUtil.IsRowsEmpty(Table(1).Select()));
    }

    [Fact]
    public void DigitAndColumnTypeChecks()
    {
        Assert.True(CommonUtil.ContientUnNombre("rue 12"));
        Assert.False(CommonUtil.ContientUnNombre("rue"));
        Assert.False(CommonUtil.ContientUnNombre(null));
        Assert.True(CommonUtil.IsDigit('7'));
        Assert.False(CommonUtil.IsDigit('x'));

        // These checks take a type's full name as a string, and decimal is not counted as numeric.
        Assert.True(CommonUtil.IsNumericDataColumn(typeof(double).FullName));
        Assert.False(CommonUtil.IsNumericDataColumn(typeof(decimal).FullName));
        Assert.True(CommonUtil.IsStringDataColumn(typeof(string).FullName));
        Assert.False(CommonUtil.IsStringDataColumn(typeof(int).FullName));
        Assert.True(CommonUtil.IsDateDataColumn(typeof(DateTime).FullName));
        Assert.False(CommonUtil.IsDateDataColumn(typeof(string).FullName));
    }
}
