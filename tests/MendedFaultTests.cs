/*
 * Covers pressure-base changes, mass and volume flow conversions, unit labels, the class 400 and
 * UNDEFINED rating classes, and the parameter type chosen for each connection constructor. Most
 * cases convert one way and back, or trace a flow through pounds per hour, so the expected figures
 * can be checked by hand from the factors worked out below.
 */
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;
using Xunit;
using static CalcCommon.CCalcCommon;
using static CalcCommon.Tests.TestSizing;

namespace CalcCommon.Tests
{
    public class MendedFaultTests
    {
        [Fact]
        public void AbsToGaugeTakesTheBarometricPressureOffAnAbsoluteValue()
        {
            // AbsToGauge takes off the barometric pressure after bringing it to the value's unit.
            // 114.7 - 14.7 = 100 psig, and 14.6959 psia is about 1.01325 bar, which leaves 1
            // bar-g.
            Assert.Equal(Val(100, UOM.PSIG), Val(114.7, UOM.PSIA).AbsToGauge(Val(14.7, UOM.PSIA)));
            TValue gauge = Val(2.01325, UOM.BARA).AbsToGauge(Val(14.6959, UOM.PSIA));
            Assert.Equal((int)UOM.BARG, gauge.uomId);
            Assert.Equal(1, gauge.value, 4);
            // kPa, MPa and kg/cm2 absolute values each become their own family's gauge unit.
            Assert.Equal((int)UOM.KPAG, Val(200, UOM.KPAA).AbsToGauge(Val(100, UOM.KPAA)).uomId);
            Assert.Equal((int)UOM.MPAG, Val(2, UOM.MPAA).AbsToGauge(Val(0.1, UOM.MPAA)).uomId);
            Assert.Equal((int)UOM.KGCM2G, Val(2, UOM.KGCM2A).AbsToGauge(Val(1, UOM.KGCM2A)).uomId);
            // A value already in gauge units comes back unchanged.
            TValue asIs = Val(100, UOM.PSIG).AbsToGauge(Val(14.7, UOM.PSIA));
            Assert.Equal((int)UOM.PSIG, asIs.uomId);
            Assert.Equal(100, asIs.value);
        }

        [Theory]
        [InlineData(UOM.LBHR, 918.577)]
        [InlineData(UOM.LBPM, 15.3096)]
        [InlineData(UOM.LBPS, 0.25516)]
        public void TonnesPerDayToPounds(UOM pounds, double expected)
        {
            // 10 t/d is 10000 kg, or 10000 / 0.4536 = 22045.9 lb. Over 24 hours that is 918.577
            // lb/hr, then a sixtieth of it per minute and a 3600th per second. The reverse trip
            // restores 10.
            double value = 10;
            Assert.Equal(0, ConvertUnits(ref value, UOM.TPD, pounds));
            Assert.Equal(expected, value, 3);
            Assert.Equal(0, ConvertUnits(ref value, pounds, UOM.TPD));
            Assert.Equal(10, value, 6);
        }

        [Fact]
        public void StandardCubicFeetPerHourToTonnes()
        {
            // 1000 scfh × 0.0765 lb/ft3 = 76.5 lb/hr, and 76.5 × 0.4536 = 34.7004 kg/hr. That is
            // 0.0347004 t/hr, and 24 times that per day.
            Densities dens = new Densities { std = Val(0.0765, UOM.LBFT3) };
            Assert.Equal(0.0347004, Val(1000, UOM.SCFH).ConvertTo(UOM.TPH, dens).value, 7);
            Assert.Equal(0.83281, Val(1000, UOM.SCFH).ConvertTo(UOM.TPD, dens).value, 5);
            // With the flag, specific gravity 0.8.
            Assert.Equal(27.7585, Val(1000, UOM.SCFH).ConvertTo(UOM.KGHR, 0.8, true).value, 4);
            // t/hr is kg/hr divided by 1000, and t/d is 24 times t/hr: 0.0277585 × 24 = 0.666204.
            Assert.Equal(0.0277585, Val(1000, UOM.SCFH).ConvertTo(UOM.TPH, 0.8, true).value, 7);
            Assert.Equal(0.666204, Val(1000, UOM.SCFH).ConvertTo(UOM.TPD, 0.8, true).value, 6);
        }

        [Theory]
        [InlineData(UOM.LBHR)]
        [InlineData(UOM.LBPM)]
        [InlineData(UOM.LBPS)]
        [InlineData(UOM.KGHR)]
        [InlineData(UOM.KGPS)]
        [InlineData(UOM.TPH)]
        [InlineData(UOM.TPD)]
        public void BarrelsPerHourGoThroughTheLiquidHubFromMassFlows(UOM massFlow)
        {
            // 10 bbl/h is 7 gpm, 2800 lb/h at specific gravity 0.8.
            TValue mass = Val(10, UOM.BBLH).ConvertTo(massFlow, 0.8);
            // Whichever mass unit the first conversion lands in, going to lb/hr and back to bbl/hr
            // restores the start. 7 gpm × 500 × 0.8 = 2800 lb/hr.
            Assert.Equal(2800, mass.ConvertTo(UOM.LBHR, 0.8).value, 1);
            TValue back = mass.ConvertTo(UOM.BBLH, 0.8);
            Assert.Equal((int)UOM.BBLH, back.uomId);
            Assert.Equal(10, back.value, 6);
        }

        [Fact]
        public void NormalCubicMetresHoldTheNormalDensity()
        {
            // Normal cubic metres use the norm density. 76.5 lb/hr / 0.0808 = 946.78 ft3/hr, and
            // that / 35.314 = 26.8104 Nm3/hr; the daily figure is 24 times that.
            Densities dens = new Densities { std = Val(0.0765, UOM.LBFT3), norm = Val(0.0808, UOM.LBFT3) };
            Assert.Equal(26.8104, Val(1000, UOM.SCFH).ConvertTo(UOM.NM3HR, dens).value, 4);
            Assert.Equal(643.449, Val(1000, UOM.SCFH).ConvertTo(UOM.NM3D, dens).value, 3);
            // 100 lb/hr / 0.0808 / 35.314 = 35.0463. Nm3 to Sm3 scales by 0.0808 / 0.0765, so 100
            // becomes 105.621.
            Assert.Equal(35.0463, Val(100, UOM.LBHR).ConvertTo(UOM.NM3HR, dens).value, 4);
            Assert.Equal(105.621, Val(100, UOM.NM3HR).ConvertTo(UOM.SM3HR, dens).value, 3);
        }

        [Fact]
        public void WithTheFlagNormalCubicMetresPerDayAreTwentyFourTimesPerHour()
        {
            // With the flag, 1000 scfh gives 27.027 Nm3/hr, and the daily unit is 24 times the
            // hourly one: 27.027 × 24 ≈ 648.649.
            Assert.Equal(27.027, Val(1000, UOM.SCFH).ConvertTo(UOM.NM3HR, 0.6, true).value, 3);
            Assert.Equal(648.649, Val(1000, UOM.SCFH).ConvertTo(UOM.NM3D, 0.6, true).value, 3);
            Assert.Equal(24, Val(1, UOM.NM3HR).ConvertTo(UOM.NM3D, 0.6, true).value, 9);
        }

        [Theory]
        [InlineData(UOM.BBLH, "bbl/hr")]
        [InlineData(UOM.TPH, "t/hr")]
        [InlineData(UOM.TPD, "t/d")]
        [InlineData(UOM.ACFM, "acfm")]
        [InlineData(UOM.ACFH, "acfh")]
        public void EveryConvertedFlowUnitHasALabel(UOM uom, string label)
        {
            // The label follows the value after one space, and a whole value prints with no
            // decimals.
            Assert.Equal("2 " + label, Val(2, uom).ToString());
        }

        [Fact]
        public void RatingClass400AndAnUndefinedClassCompareInPressureOrder()
        {
            // Class 400 sits between 300 and 600. UNDEFINED compares as -2 whichever side it is
            // on.
            Assert.Equal(1, CompareANSIRatingClasses(ANSIRatingClass.CL_400, ANSIRatingClass.CL_300));
            Assert.Equal(-1, CompareANSIRatingClasses(ANSIRatingClass.CL_400, ANSIRatingClass.CL_600));
            Assert.Equal(1, CompareANSIRatingClasses(ANSIRatingClass.CL_600, ANSIRatingClass.CL_400));
            Assert.Equal(-1, CompareANSIRatingClasses(ANSIRatingClass.CL_300, ANSIRatingClass.CL_400));
            Assert.Equal(-2, CompareANSIRatingClasses(ANSIRatingClass.CL_150, ANSIRatingClass.UNDEFINED));
            Assert.Equal(-2, CompareANSIRatingClasses(ANSIRatingClass.CL_2500, ANSIRatingClass.UNDEFINED));

            TestSizing sizing = Open("INSERT INTO ASME_B1634_S VALUES ('1.1', 100, 285, 740, 1480, 2220, 3705, 6170);" +
                "INSERT INTO ASME_B1634_MAP_S VALUES (1, '1.1'); INSERT INTO MATERIAL_MATERIAL_CLASS_L VALUES (10, 1);");
            sizing.InitASMEB1634Data();
            TValue temp = Val(150, UOM.DEGF);
            // The group has no class 400 column, yet 200 psig, below every class's rating, is
            // expected to pass. 9000 psig exceeds class 2500's 6170 and fails.
            Assert.True(sizing.IsANSIRatingClassOK(ANSIRatingClass.CL_400, 10, Val(200, UOM.PSIG), temp));
            Assert.False(sizing.IsANSIRatingClassOK(ANSIRatingClass.CL_2500, 10, Val(9000, UOM.PSIG), temp));
        }

        [Fact]
        public void ConnectionConstructorsSetTheFactoryThatSetParmsUses()
        {
            // The SQL Server constructor selects the SqlClient factory, so SetParms makes
            // SqlParameter objects that carry the given value.
            TestSizing sizing = new TestSizing(new SqlConnection("Data Source=tcp:127.0.0.1,1"));
            sizing.SetParms(7);
            Assert.IsType<SqlParameter>(sizing.Parms[0]);
            Assert.Equal(7, sizing.Parms[0].Value);

            // An OleDbConnection can't be made off Windows, so none is handed in here.
            sizing = new TestSizing((OleDbConnection)null);
            sizing.SetParms(7);
            Assert.IsType<OdbcParameter>(sizing.Parms[0]);
        }
    }
}
