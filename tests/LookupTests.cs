/*
 * Reads pipe dimensions, valve sizes and rating classes from small SQLite tables, through the
 * lookups TestSizing exposes. It also checks a density calculation that needs no data. Each lookup
 * is loaded by its Init call after the file opens. Setting AlternateTables and calling Init again
 * switches to the BELNETOR tables. A missing row comes back as a record with id 0 or as the
 * UNDEFINED rating class.
 */
using Xunit;
using static CalcCommon.CCalcCommon;
using static CalcCommon.Tests.TestSizing;

namespace CalcCommon.Tests
{
    public class LookupTests
    {
        /// <summary>
        /// Pipe rows hold size id and schedule id, then outside diameter, inside diameter and wall
        /// thickness, each in inches and millimetres. Size 7 has no pipe row.
        /// </summary>
        const string PipeRows =
            "INSERT INTO VALVE_SIZE_M VALUES (5, '2\"', 2, 50), (7, '4\"', 4, 100);" +
            "INSERT INTO PIPE_SCHEDULE_M VALUES (2, '40'), (5, '80');" +
            "INSERT INTO PIPE_SIZE_SCHEDULE_L VALUES (5, 2, 2.375, 60.33, 2.067, 52.5, 0.154, 3.91), (5, 5, 2.375, 60.33, 1.939, 49.25, 0.218, 5.54);" +
            "INSERT INTO BELNETOR_VALVE_SIZE_M VALUES (5, '2in', 2, 50);" +
            "INSERT INTO BELNETOR_PIPE_SCHEDULE_M VALUES (2, 'S40');" +
            "INSERT INTO BELNETOR_PIPE_SIZE_SCHEDULE_L VALUES (5, 2, 2.4, 61, 2.1, 53, 0.15, 4);";

        /// <summary>
        /// Rating rows hold group, temperature in deg F and the pressures for classes 150 up to
        /// 2500. Materials point to a class id, and class ids point to a group.
        /// </summary>
        const string RatingRows =
            "INSERT INTO ASME_B1634_S VALUES ('1.1', 200, 260, 680, 1360, 2035, 3395, 5655), ('1.1', 100, 285, 740, 1480, 2220, 3705, 6170)," +
            " ('2.2', 100, 275, 720, 1440, 2160, 3600, 6000);" +
            "INSERT INTO ASME_B1634_MAP_S VALUES (1, '1.1'), (2, '2.2');" +
            "INSERT INTO MATERIAL_MATERIAL_CLASS_L VALUES (10, 1), (20, 2), (30, 0);";

        [Fact]
        public void PipeDataForASizeAndSchedule()
        {
            TestSizing sizing = Open(PipeRows);
            sizing.InitPipeData();
            // Size 5 with schedule 5 is the 2 inch schedule 80 row. Lengths come back as inch
            // TValues; the millimetre inside diameter is a plain number.
            PipeData pipe = sizing.GetPipeData(5, 5);
            Assert.Equal("2\"", pipe.sizeRef);
            Assert.Equal("80", pipe.scheduleRef);
            Assert.Equal(49.25, pipe.id_mm);
            Assert.Equal(Val(1.939, UOM.IN), pipe.id);
            Assert.Equal(Val(0.218, UOM.IN), pipe.wallThickness);
            Assert.Equal((int)UOM.IN, pipe.od.uomId);
            // Size 7 has no row, so the record is empty: sizeId 0 and an unassigned outside
            // diameter.
            Assert.Equal(0, sizing.GetPipeData(7, 2).sizeId);
            Assert.False(sizing.GetPipeData(7, 2).od.Assigned());

            // After the flag, InitPipeData runs again and the lookups read the BELNETOR tables.
            // Those hold only size 5 with schedule 2.
            sizing.AlternateTables = true;
            sizing.InitPipeData();
            Assert.Equal("S40", sizing.GetPipeData(5, 2).scheduleRef);
            Assert.Equal(2.1, sizing.GetPipeData(5, 2).id_in);
            Assert.Equal(0, sizing.GetPipeData(5, 5).sizeId);
        }

        [Fact]
        public void ValveSizeData()
        {
            TestSizing sizing = Open(PipeRows);
            sizing.InitSizeIdData();
            SizeIdData size = sizing.GetSizeIdData(7);
            Assert.Equal(7, size.sizeId);
            Assert.Equal("4\"", size.sizeRef);
            Assert.Equal(4, size.size_in);
            Assert.Equal(100, size.size_mm);
            // An unknown size id returns a record with sizeId 0.
            Assert.Equal(0, sizing.GetSizeIdData(9).sizeId);

            sizing.AlternateTables = true;
            sizing.InitSizeIdData();
            Assert.Equal("2in", sizing.GetSizeIdData(5).sizeRef);
        }

        [Fact]
        public void MinimumRatingClassAndWhetherAClassWillDo()
        {
            TestSizing sizing = Open(RatingRows);
            sizing.InitASMEB1634Data();
            TValue temp = Val(150, UOM.DEGF);
            // At 150 F class 150 holds 272.5 psig, halfway between its 100 F and 200 F ratings;
            // absolute pressures lose the default 14.7 psia first.
            Assert.Equal(ANSIRatingClass.CL_150, sizing.GetMinReqANSIRating(10, Val(287.2, UOM.PSIA), temp));
            // 273 psig is just over class 150's 272.5 at 150 F, so the next class, 300, is the
            // minimum.
            Assert.Equal(ANSIRatingClass.CL_300, sizing.GetMinReqANSIRating(10, Val(273, UOM.PSIG), temp));
            // The same 150 F given in deg C gives the same answer. At 150 F, class 1500 holds
            // (3705 + 3395) / 2 = 3550 and class 2500 holds (6170 + 5655) / 2 = 5912.5, so 5900
            // psig needs 2500.
            Assert.Equal(ANSIRatingClass.CL_2500, sizing.GetMinReqANSIRating(10, Val(5900, UOM.PSIG), Val(150, UOM.DEGF).ConvertTo(UOM.DEGC)));
            // Material 20 maps to group 2.2, whose single 100 F row rates class 150 at 275. At 150
            // F that row still applies, so 275 psig fits class 150.
            Assert.Equal(ANSIRatingClass.CL_150, sizing.GetMinReqANSIRating(20, Val(275, UOM.PSIG), temp));
            // A material with no group, or a class id of 0, has no rating.
            Assert.Equal(ANSIRatingClass.UNDEFINED, sizing.GetMinReqANSIRating(99, Val(100, UOM.PSIG), temp));
            Assert.Equal(ANSIRatingClass.UNDEFINED, sizing.GetMinReqANSIRating(30, Val(100, UOM.PSIG), temp));

            // A class passes when it is the minimum or higher. At 273 psig, 600 and 300 pass and
            // 150 does not.
            Assert.True(sizing.IsANSIRatingClassOK(ANSIRatingClass.CL_600, 10, Val(273, UOM.PSIG), temp));
            Assert.True(sizing.IsANSIRatingClassOK(ANSIRatingClass.CL_300, 10, Val(273, UOM.PSIG), temp));
            Assert.False(sizing.IsANSIRatingClassOK(ANSIRatingClass.CL_150, 10, Val(273, UOM.PSIG), temp));

            // The comparison returns 1 for a higher class, -1 for a lower one, and -2 when a class
            // is UNDEFINED.
            Assert.Equal(1, CompareANSIRatingClasses(ANSIRatingClass.CL_900, ANSIRatingClass.CL_600));
            Assert.Equal(-1, CompareANSIRatingClasses(ANSIRatingClass.CL_1500, ANSIRatingClass.CL_2500));
            Assert.Equal(-2, CompareANSIRatingClasses(ANSIRatingClass.UNDEFINED, ANSIRatingClass.CL_150));
        }

        [Fact]
        public void GasAndLiquidDensity()
        {
            TestSizing sizing = new TestSizing();
            TValue atm = Val(14.7, UOM.PSIA);
            // Gas density is P times M over 10.73 times T times z, in lb/ft3. Here 0 psig plus
            // 14.7 psia gives P, and 60 F is 520 R: 14.7 × 28.97 / (10.73 × 520) ≈ 0.0763.
            TValue gas = sizing.CalcDensity(FluidState.Gas, Val(0, UOM.PSIG), atm, Val(60, UOM.DEGF), 28.97, 1, 0);
            Assert.Equal((int)UOM.LBFT3, gas.uomId);
            Assert.Equal(14.7 * 28.97 / (10.73 * 520), gas.value, 9);
            Assert.Equal(0.0763, gas.value, 4);

            // Liquid density is the specific gravity times 62.305 lb/ft3. The optional unit
            // converts the result at 16.0185 kg/m3 per lb/ft3.
            Assert.Equal(62.305 * 0.8, sizing.CalcDensity(FluidState.Liquid, Val(100, UOM.PSIG), atm, Val(60, UOM.DEGF), 0, 0, 0.8).value, 9);
            TValue metric = sizing.CalcDensity(FluidState.Liquid, Val(100, UOM.PSIG), atm, Val(60, UOM.DEGF), 0, 0, 0.8, UOM.KGM3);
            Assert.Equal((int)UOM.KGM3, metric.uomId);
            Assert.Equal(62.305 * 0.8 * 16.0185, metric.value, 9);
        }
    }
}
