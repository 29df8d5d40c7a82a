/*
 * Checks the uplift calculator on 5 m of clay over sand, with the evaluated layer top at -5 and
 * water weighing 9.81. The uplift factor divides the vertical stress above that top by the water
 * pressure from the given head. The extra height and the PL line head derive from the same stress.
 * The oven-dry setting changes that stress for all three.
 */
using System.Collections.Generic;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.WaternetCreator;
using Xunit;

namespace Quarovan.Geotechnics.WaternetCreator.Tests
{
    public class UpliftCalculatorWTITests
    {
        /// <summary>
        /// 5 m of clay (17 above, 18 below the phreatic level, 15 oven-dry) on sand from -5 m.
        /// </summary>
        private static UpliftCalculatorWTI CreateCalculator(double phreaticLevel)
        {
            var profile = new SoilProfile1D { BottomLevel = -20 };
            profile.Layers.Add(new SoilLayer1D { TopLevel = 0, Soil = Dike.Clay });
            profile.Layers.Add(new SoilLayer1D { TopLevel = -5, IsAquifer = true, Soil = Dike.Sand });
            return new UpliftCalculatorWTI { SoilProfile = profile, SurfaceLevel = 0, TopOfLayerToBeEvaluated = -5, PhreaticLevel = phreaticLevel };
        }

        [Fact]
        public void CalculateUpliftFactor_IsTheStressAboveTheLayerOverTheWaterPressureAtItsTop()
        {
            // With the phreatic level at the surface, all the clay weighs 18, giving a stress of
            // 90. Head 2.0 gives a 7 m water column, so 90 / 68.67 is about 1.31. A head at the
            // layer top, -5, means no water pressure, and the factor becomes double.MaxValue.
            var calculator = CreateCalculator(0);
            Assert.Equal(5 * 18 / (9.81 * 7), calculator.CalculateUpliftFactor(2.0), 9);
            Assert.Equal(double.MaxValue, calculator.CalculateUpliftFactor(-5.0));
        }

        [Fact]
        public void CalculateExtraHeight_IsTheMissingStressOverTheTopLayerOrEmbankmentUnitWeight()
        {
            var calculator = CreateCalculator(0);
            // A required factor of 1.5 needs 103.0 against 90, so 13.0 / 17 gives about 0.77 m at
            // the clay's above-phreatic weight. At 1.2 the 82.4 needed is already exceeded, giving
            // 0. A set embankment unit weight replaces the 17.
            Assert.Equal((1.5 * 9.81 * 7 - 90) / 17, calculator.CalculateExtraHeight(2.0, 1.5), 9);
            Assert.Equal(0.0, calculator.CalculateExtraHeight(2.0, 1.2));
            calculator.UnitWeightSoilEmbankment = 20;
            Assert.Equal((1.5 * 9.81 * 7 - 90) / 20, calculator.CalculateExtraHeight(2.0, 1.5), 9);
        }

        [Fact]
        public void CalculateHeadOfPLLine_IsTheLayerTopPlusTheStressOverFactorTimesWaterWeight()
        {
            // This is the head at which the factor is exactly 1.2: 90 / 11.772 is about 7.65 m
            // above -5, or about 2.65.
            Assert.Equal(-5 + 90 / (1.2 * 9.81), CreateCalculator(0).CalculateHeadOfPLLine(1.2), 9);
        }

        [Fact]
        public void OvenDrySetting_AppliesToAllThreeCalculations()
        {
            // Above the phreatic level at -2 m the clay weighs 15 oven-dry instead of 17.
            var calculator = CreateCalculator(-2);
            calculator.IsUseOvenDryUnitWeight = true;
            // The stress is 30 + 54 = 84, and the extra height expectation still divides by the
            // above-phreatic 17, not the oven-dry 15.
            double stress = 2 * 15 + 3 * 18;

            Assert.Equal(stress / (9.81 * 7), calculator.CalculateUpliftFactor(2.0), 9);
            Assert.Equal((1.5 * 9.81 * 7 - stress) / 17, calculator.CalculateExtraHeight(2.0, 1.5), 9);
            Assert.Equal(-5 + stress / (1.2 * 9.81), calculator.CalculateHeadOfPLLine(1.2), 9);
        }
    }
}
