/*
 * Checks the FormatUtil conversions from loosely typed values such as database fields to strings,
 * numbers, booleans and dates. It also fixes the fallback each conversion gives on null, DBNull or
 * text that cannot be parsed.
 */
using System;
using System.Globalization;
using System.Threading;
using ClassLibrary1;
using Xunit;

public class FormatUtilTests
{
    // The conversions follow the current culture; these tests assume the invariant one.
    public FormatUtilTests()
    {
        // xUnit builds a new instance for each test, so every test starts under the invariant
        // culture, where '.' is the decimal separator.
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
    }

    [Fact]
    public void Strings_AndComboValues()
    {
        Assert.Equal("12", FormatUtil.getString(12));
        Assert.Equal("", FormatUtil.getString(null));
        Assert.Equal("", FormatUtil.getString(DBNull.Value));

        Assert.Equal("12", FormatUtil.getStringForCombo(12));
        // For combo values DBNull becomes "0" rather than "". The next check shows that the combo
        // value of null still counts as empty.
        Assert.Equal("0", FormatUtil.getStringForCombo(DBNull.Value));

        Assert.True(FormatUtil.IsComboValueEmpty(FormatUtil.getStringForCombo(null)));
        Assert.True(FormatUtil.IsComboValueEmpty(""));
        Assert.False(FormatUtil.IsComboValueEmpty("12"));
    }

    [Fact]
    public void Integers_GiveMinusOneWhenMissingOrUnparsable()
    {
        Assert.Equal(42, FormatUtil.getInt16("42"));
        Assert.Equal(42, FormatUtil.getInt32(42L));
        Assert.Equal(5000000000L, FormatUtil.getInt64("5000000000"));

        Assert.Equal(-1, FormatUtil.getInt16(DBNull.Value));
        Assert.Equal(-1, FormatUtil.getInt32(null));
        Assert.Equal(-1, FormatUtil.getInt64(DBNull.Value));

        // 70000 exceeds Int16's maximum of 32767, and "3.5" is not an integer, so both fall back
        // to -1.
        Assert.Equal(-1, FormatUtil.getInt16("70000"));
        Assert.Equal(-1, FormatUtil.getInt32("3.5"));
        Assert.Equal(-1, FormatUtil.getInt64("abc"));
    }

    [Fact]
    public void Decimals_GiveZeroWhenMissingOrUnparsable()
    {
        Assert.Equal(2.5f, FormatUtil.getFloat("2.5"));
        Assert.Equal(2.5f, FormatUtil.getSingle(2.5));

        Assert.Equal(0f, FormatUtil.getFloat(DBNull.Value));
        Assert.Equal(0f, FormatUtil.getSingle(null));
        Assert.Equal(0f, FormatUtil.getFloat("abc"));
        Assert.Equal(0f, FormatUtil.getSingle("abc"));
    }

    [Fact]
    public void getBool_ConvertsValuesAndDefaultsToFalse()
    {
        Assert.True(FormatUtil.getBool("True"));
        Assert.True(FormatUtil.getBool(1));
        Assert.False(FormatUtil.getBool("false"));
        Assert.False(FormatUtil.getBool(DBNull.Value));
        Assert.False(FormatUtil.getBool(null));
    }

    [Fact]
    public void Dates_ParseFormatAndDetectMissingOrIncorrectValues()
    {
        DateTime date = new DateTime(2020, 3, 4, 10, 30, 0);

        Assert.Equal(date.AddMilliseconds(250), FormatUtil.getDate(date.AddMilliseconds(250)));
        Assert.Equal(date, FormatUtil.getDate("2020-03-04 10:30"));
        Assert.Equal(DateTime.MinValue, FormatUtil.getDate(DBNull.Value));

        // The invariant short date is month first, so this day-first "04/03/2020" for 4 March
        // comes from a fixed format.
        Assert.Equal("04/03/2020", FormatUtil.getDateToString(date));
        Assert.Equal("", FormatUtil.getDateToString(null));

        Assert.False(FormatUtil.IsDateNullOrInCorrecte("2020-03-04"));
        Assert.True(FormatUtil.IsDateNullOrInCorrecte("not a date"));
        Assert.True(FormatUtil.IsDateNullOrInCorrecte(DBNull.Value));
        Assert.True(FormatUtil.IsDateNullOrInCorrecte(null));
    }
}
