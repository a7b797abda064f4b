/*
 * Exercises the static helpers of CCalcCommon on in-memory data, with no database. It covers
 * one-key table interpolation, the conversions and null checks that clean database values,
 * tolerant floating-point comparisons, and GetFieldData's listing of a struct's fields, nested
 * ones included.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Xunit;
using static CalcCommon.CCalcCommon;
using static CalcCommon.Tests.TestSizing;

namespace CalcCommon.Tests
{
    public class HelperTests
    {
        [Fact]
        public void InterpolatesASortedTableOnOneKey()
        {
            // The rows are sorted by the key column TEMP. Columns 1 and 2 are read as the values.
            DataTable dt = new DataTable();
            dt.Columns.Add("TEMP", typeof(double));
            dt.Columns.Add("P150", typeof(double));
            dt.Columns.Add("P300", typeof(double));
            dt.Rows.Add(100, 285, 740);
            dt.Rows.Add(200, 260, 680);
            dt.Rows.Add(300, 230, 655);

            // 150 lies halfway between 100 and 200, so each value is the mean of its two rows:
            // (285 + 260) / 2 = 272.5 and (740 + 680) / 2 = 710.
            Assert.Equal(new[] { 272.5, 710 }, Interpolate1Key(150, dt, 0, new[] { 1, 2 }));
            // Keys outside the table take the nearest end row, 285 below and 230 above, with no
            // extrapolation.
            Assert.Equal(new[] { 285.0 }, Interpolate1Key(50, dt, 0, new[] { 1 }));
            Assert.Equal(new[] { 230.0 }, Interpolate1Key(400, dt, 0, new[] { 1 }));

            // Each of these gives a single 0: a key column out of range, a value column out of
            // range, no value columns, or a table with no rows (Clone copies only the columns).
            Assert.Equal(new[] { 0.0 }, Interpolate1Key(150, dt, 3, new[] { 1 }));
            Assert.Equal(new[] { 0.0 }, Interpolate1Key(150, dt, 0, new[] { 1, 3 }));
            Assert.Equal(new[] { 0.0 }, Interpolate1Key(150, dt, 0, new int[] { }));
            Assert.Equal(new[] { 0.0 }, Interpolate1Key(150, dt.Clone(), 0, new[] { 1 }));
        }

        [Fact]
        public void CleansDatabaseValuesAndComparesWithinTolerance()
        {
            // Input that can't be read converts to 0. Only the text True reads as true; 1 does
            // not.
            Assert.Equal(0, ConvertToInt32(DBNull.Value));
            Assert.Equal(0, ConvertToInt32("x"));
            Assert.Equal(42, ConvertToInt32("42"));
            Assert.Equal(0, ConvertToDouble(null));
            Assert.Equal(2.5, ConvertToDouble("2.5"));
            Assert.False(ConvertToBoolean(" "));
            Assert.False(ConvertToBoolean("1"));
            Assert.True(ConvertToBoolean("True"));
            Assert.Equal("", ConvertToString(DBNull.Value));
            Assert.Equal("ab", ConvertToString("ab"));

            // A blank string counts as null only when the second argument asks for it. CheckIsNull
            // then gives null; otherwise it gives the value itself.
            Assert.True(IsNull(DBNull.Value));
            Assert.False(IsNull(" "));
            Assert.True(IsNull(" ", true));
            Assert.Null(CheckIsNull(" "));
            Assert.Equal(" ", CheckIsNull(" ", false));
            Assert.Equal(3, CheckIsNull(3));

            // NaN and negative infinity both become 0, and a finite value passes through.
            Assert.Equal(0, CheckIsNaN(double.NaN));
            Assert.Equal(0, CheckIsNaN(double.NegativeInfinity));
            Assert.Equal(1.5, CheckIsNaN(1.5));
            Assert.True(InList(UOM.BARG, UOM.PSIG, UOM.BARG));
            Assert.False(InList("c", "a", "b"));

            // A difference of 5e-9 counts as equal and one of 0.001 does not, so the tolerance
            // lies between the two.
            Assert.True(eq(1, 1 + 5e-9) && lte(1 + 5e-9, 1) && gte(1, 1 + 5e-9));
            Assert.False(lt(1, 1 + 5e-9) || gt(1 + 5e-9, 1) || eq(1, 1.001));
            Assert.True(lt(1, 1.001) && gt(1.001, 1));
        }

        struct Reading
        {
            public string tag;
            public TValue press;
            public List<TValue> temps;
        }

        [Fact]
        public void ListsEveryFieldIncludingNestedOnes()
        {
            // Nested members appear under dotted names and list items under an index. Each also
            // gets a line with the member's own string form.
            Reading reading = new Reading { tag = "FV-1", press = Val(5, UOM.BARG), temps = new List<TValue> { Val(20, UOM.DEGC) } };
            List<string> fields = GetFieldData(reading);
            Assert.Contains("tag = FV-1", fields);
            Assert.Contains("press = 5 bar-g", fields);
            Assert.Contains("press.value = 5", fields);
            Assert.Contains("press.uomId = " + (int)UOM.BARG, fields);
            Assert.Contains("temps[0] = TValue", fields);
            Assert.Contains("temps[0].value = 20", fields);
            Assert.Contains("temps[0].uomId = " + (int)UOM.DEGC, fields);
        }
    }
}
