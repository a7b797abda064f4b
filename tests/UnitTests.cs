/*
 * Checks CCalcCommon's unit handling: the static ConvertUnits, which converts a double in place
 * and returns 0 or -1, and the TValue type. For TValue it covers the ConvertTo overloads, gauge
 * and absolute pressure, arithmetic, comparisons and labels. Conversions between volume and mass
 * flow, or between kinds of viscosity, need a specific gravity, a Densities record or a fluid
 * state, and those are tested apart from the plain ones.
 */
using Xunit;
using static CalcCommon.CCalcCommon;
using static CalcCommon.Tests.TestSizing;

namespace CalcCommon.Tests
{
    public class UnitTests
    {
        /// <summary>
        /// Each row converts within one kind, and results must match to six places. That pins the
        /// factors, for example 100 deg. C to 373 K and 18 Btu/lb to 10 cal/g.
        /// </summary>
        [Theory]
        [InlineData(UOM.PSIG, UOM.BARG, 100, 6.894759)]
        [InlineData(UOM.BAR, UOM.KPA, 1, 100)]
        [InlineData(UOM.DEGF, UOM.DEGC, 212, 100)]
        [InlineData(UOM.DEGC, UOM.DEGK, 100, 373)]
        [InlineData(UOM.IN, UOM.MM, 2, 50.8)]
        [InlineData(UOM.FT2, UOM.IN2, 1, 144)]
        [InlineData(UOM.LBFT3, UOM.KGM3, 1, 16.0185)]
        [InlineData(UOM.BTULB, UOM.CALGM, 18, 10)]
        [InlineData(UOM.M3KG, UOM.FT3LB, 1, 16.0185)]
        [InlineData(UOM.LBF, UOM.N, 1, 4.448222)]
        [InlineData(UOM.KG, UOM.LBM, 0.4536, 1)]
        [InlineData(UOM.LBSFT2, UOM.KGSM2, 1, 4.88243)]
        [InlineData(UOM.FPS, UOM.MPS, 10, 3.048)]
        [InlineData(UOM.NM, UOM.INLB, 1, 8.8507457676)]
        [InlineData(UOM.SCFM, UOM.SCFD, 10, 14400)]
        [InlineData(UOM.LPM, UOM.GPM, 100, 26.417)]
        [InlineData(UOM.LBHR, UOM.KGHR, 1000, 453.6)]
        public void ConvertsBetweenUnitsOfOneKind(UOM from, UOM to, double value, double expected)
        {
            Assert.Equal(0, ConvertUnits(ref value, from, to));
            Assert.Equal(expected, value, 6);
        }

        [Fact]
        public void ConversionsThatNeedGravityDensityOrFluidState()
        {
            // Viscosity and liquid mass flow use the specific gravity; a gravity of 0 fails.
            Assert.Equal(12.5, Val(10, UOM.CP).ConvertTo(UOM.CST, 0.8).value, 6);
            Assert.Equal(40000, Val(100, UOM.GPM).ConvertTo(UOM.LBHR, 0.8).value, 6);
            double cp = 10;
            Assert.Equal(-1, ConvertUnits(ref cp, UOM.CP, UOM.CST));

            // Gas mass flow uses the standard density, brought to lb/ft3 from its own unit.
            Densities dens = new Densities { std = Val(0.0765 * 16.0185, UOM.KGM3) };
            // The kg/m3 density is taken back to 0.0765 lb/ft3, so 1000 scfh gives 76.5 lb/hr.
            Assert.Equal(76.5, Val(1000, UOM.SCFH).ConvertTo(UOM.LBHR, dens).value, 6);
            // With the flag, fixed factors and the specific gravity replace the densities.
            Assert.Equal(10, Val(131, UOM.SCFH).ConvertTo(UOM.LBHR, 1.0, true).value, 6);

            // m3/hr goes through the gas hub only for a gas.
            dens = new Densities { actual = Val(0.5, UOM.LBFT3), std = Val(0.0765, UOM.LBFT3) };
            // Without a fluid state, 1 m3/hr converts to 4.4029 gpm.
            Assert.Equal(1, Val(1, UOM.M3HR).ConvertTo(UOM.GPM, dens).value / 4.4029, 6);
            // As a gas, 1 m3/hr becomes 35.314 actual ft3/hr. That is then scaled to standard
            // cubic feet by actual over standard density, 0.5 / 0.0765.
            Assert.Equal(35.314 * 0.5 / 0.0765, Val(1, UOM.M3HR).ConvertTo(UOM.SCFH, dens, FluidState.Gas).value, 6);
        }

        [Fact]
        public void FailedConversionsReturnMinusOneOrTheOriginal()
        {
            double value = 10;
            // Units of different kinds, or UNDEFINED on either side, return -1.
            Assert.Equal(-1, ConvertUnits(ref value, UOM.PSIG, UOM.DEGF));
            Assert.Equal(-1, ConvertUnits(ref value, UOM.UNDEFINED, UOM.PSIG));
            Assert.Equal(-1, ConvertUnits(ref value, UOM.PSIG, UOM.UNDEFINED));
            // Gauge to absolute needs the atmospheric pressure's unit.
            Assert.Equal(-1, ConvertUnits(ref value, UOM.PSIG, UOM.PSIA));
            // The same unit on both sides succeeds, here through the int overload.
            Assert.Equal(0, ConvertUnits(ref value, (int)UOM.GPM, (int)UOM.GPM));

            TValue original = Val(10, UOM.PSIG);
            // On a failed conversion, ConvertTo returns the original value and unit, and an
            // unassigned TValue stays unassigned.
            TValue result = original.ConvertTo(UOM.DEGF);
            Assert.Equal((int)UOM.PSIG, result.uomId);
            Assert.Equal(10, result.value);
            Assert.False(new TValue().ConvertTo((int)UOM.PSIA).Assigned());
        }

        [Fact]
        public void GaugeAndAbsolutePressures()
        {
            // GaugeToAbs adds the barometric pressure: 10 + 1.01325 = 11.01325 bar-a.
            TValue abs = Val(10, UOM.BARG).GaugeToAbs(Val(1.01325, UOM.BARA));
            Assert.Equal((int)UOM.BARA, abs.uomId);
            Assert.Equal(11.01325, abs.value, 6);
            // The barometric pressure is taken to the gauge value's own family.
            Assert.Equal(114.7, Val(100, UOM.PSIG).GaugeToAbs(Val(14.7 / 14.50377, UOM.BARA)).value, 6);
            // A value that is already absolute passes through unchanged.
            Assert.Equal(Val(5, UOM.PSIA), Val(5, UOM.PSIA).GaugeToAbs(Val(14.7, UOM.PSIA)));
            Assert.Equal(114.7, Val(100, UOM.PSIG).ConvertTo(UOM.PSIA, Val(14.7, UOM.PSIA)).value, 6);

            // The family helpers map a pressure unit to its gauge, absolute or generic form. ATM
            // has no gauge form and comes back as ATM; a unit that is not a pressure gives
            // UNDEFINED.
            Assert.Equal(UOM.KPAA, ConvertPressureUOM(UOM.KPAG, PressureType.Absolute));
            Assert.Equal(UOM.MPAG, GetGaugePressureUOM(UOM.MPA));
            Assert.Equal(UOM.KGCM2A, GetAbsolutePressureUOM(UOM.KGCM2G));
            Assert.Equal(UOM.BAR, GetGenericPressureUOM(UOM.BARA));
            Assert.Equal(UOM.ATM, GetGaugePressureUOM(UOM.ATM));
            Assert.Equal(UOM.UNDEFINED, GetAbsolutePressureUOM(UOM.DEGF));
        }

        [Fact]
        public void ValuesWithUnits()
        {
            TValue a = Val(6, UOM.BARG), b = Val(2, UOM.BARG), temp = Val(2, UOM.DEGC);
            // Arithmetic needs both sides in the same unit and keeps that unit. Mixed units, or
            // dividing by zero, give an unassigned result.
            Assert.Equal(Val(8, UOM.BARG), a + b);
            Assert.Equal(Val(4, UOM.BARG), a - b);
            Assert.Equal(Val(12, UOM.BARG), a * b);
            Assert.Equal(Val(3, UOM.BARG), a / b);
            Assert.False((a + temp).Assigned());
            Assert.False((a / Val(0, UOM.BARG)).Assigned());

            // The operators use a tolerance, so 2 and 2 + 1e-9 compare equal. Across different
            // kinds, every operator is false, == and != included.
            Assert.True(b < a && a > b && b <= b && a >= b && a != b && b == Val(2 + 1e-9, UOM.BARG));
            Assert.False(b < Val(5, UOM.DEGC) || b > Val(1, UOM.DEGC) || b == temp || b != temp);
            Assert.True(b.Equals(temp));

            // ToString(n) rounds to n decimals and drops trailing zeros, while a format string
            // such as F2 keeps them.
            Assert.Equal("1.235 bar-g", Val(1.23456, UOM.BARG).ToString(3));
            Assert.Equal("1.5 bar-g", Val(1.5, UOM.BARG).ToString(3));
            Assert.Equal("1.50 psia", Val(1.5, UOM.PSIA).ToString("F2"));
            Assert.Equal("2 deg. C", temp.ToString());
            Assert.Equal("kg/cm2-g", GetUOMRef((int)UOM.KGCM2G));
            Assert.Equal("UNDEFINED", GetUOMRef(UOM.UNDEFINED));

            // Zero counts as an assigned value; Clear removes the value.
            Assert.True(Val(0, UOM.PSIA).Assigned());
            a.Clear();
            Assert.False(a.Assigned());
        }
    }
}
