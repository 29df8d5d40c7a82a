/*
 * Computes uplift quantities for the layer whose top is at TopOfLayerToBeEvaluated by comparing
 * the total stress of the soil above it with the water pressure from a piezometric head. Each
 * public method builds a new SoilVolumeMassCalculator from the current property values, so those
 * properties must be set before any call.
 */
using System;
using System.Collections.Generic;
using Quarovan.Geometry;
using Quarovan.Geotechnics.Soils;

namespace Quarovan.Geotechnics.WaternetCreator
{
    public class UpliftCalculatorWTI
    {
        public UpliftCalculatorWTI()
        {
            VolumicWeightOfWater = 9.81;
            UnitWeightSoilEmbankment = null;
            IsUseOvenDryUnitWeight = false;
        }

        public bool IsUseOvenDryUnitWeight { get; set; }

        public double VolumicWeightOfWater { get; set; }

        public SoilProfile1D SoilProfile { get; set; }

        public double TopOfLayerToBeEvaluated { get; set; }

        public List<GeometryPointString> PLLines { get; set; }

        public double SurfaceLevel { get; set; }

        public double PhreaticLevel { get; set; }

        public double UpLiftTopLevel{ get; set; }

        /// <summary>
        /// When set, this value replaces the first profile layer's unit weight above the phreatic
        /// level in CalculateExtraHeight.
        /// </summary>
        public double? UnitWeightSoilEmbankment { get; set; }

        /// <summary>
        /// Divides the stress above the layer by the water pressure at its top: for a stress of 100
        /// and a head 5 above the top, 100 / (9.81 * 5) gives about 2.04.
        /// </summary>
        public double CalculateUpliftFactor(double headOfPLLine)
        {
            var calculator = CreateSoilVolumeMassCalculator();
            calculator.IsUseOvenDryUnitWeight = IsUseOvenDryUnitWeight;
            double totalStressForHigherLayers = calculator.Calculate();

            double dUPLLine = headOfPLLine - TopOfLayerToBeEvaluated;

            double verticalWaterPressureAtTheTopLayer = VolumicWeightOfWater * dUPLLine;

            // A head at or below the layer top gives no upward pressure, so the factor is reported
            // as double.MaxValue.
            if (verticalWaterPressureAtTheTopLayer > 0.0)
            {
                return totalStressForHigherLayers / verticalWaterPressureAtTheTopLayer;
            }
            else
            {
                return double.MaxValue;
            }
        }

        /// <summary>
        /// Returns the soil thickness whose weight covers the shortfall between upliftFactor times
        /// the water pressure and the current stress: for factor 1.2, pressure 49.05 and stress 50,
        /// (58.86 - 50) / 18 is about 0.49.
        /// </summary>
        public double CalculateExtraHeight(double headOfPLLine, double upliftFactor)
        {
            var calculator = CreateSoilVolumeMassCalculator();
            calculator.IsUseOvenDryUnitWeight = IsUseOvenDryUnitWeight;
            double totalStressForHigherLayers = calculator.Calculate();

            double surfaceLevelOrTop = Math.Min(SurfaceLevel, TopOfLayerToBeEvaluated);
            double dUPLLine = headOfPLLine - surfaceLevelOrTop;

            double verticalWaterPressureAtTheTopLayer = VolumicWeightOfWater * dUPLLine;
            double product = upliftFactor * verticalWaterPressureAtTheTopLayer - totalStressForHigherLayers;

            // Needs at least one layer in the profile.
            double unitWeightTopLayer = SoilProfile.Layers[0].Soil.AbovePhreaticLevel;
            if (UnitWeightSoilEmbankment.HasValue)
            {
                unitWeightTopLayer = UnitWeightSoilEmbankment.Value;
            }
            if (product > 0.0)
            {
                return product / unitWeightTopLayer;
            }
            return 0.0;
        }

        /// <summary>
        /// Inverts the uplift factor: a stress of 100, factor 2 and 9.81 give a head about 5.10
        /// above the layer top.
        /// </summary>
        public double CalculateHeadOfPLLine(double upliftFactor)
        {
            var calculator = CreateSoilVolumeMassCalculator();
            calculator.IsUseOvenDryUnitWeight = IsUseOvenDryUnitWeight;
            double totalStressForHigherLayers = calculator.Calculate();

            double product = totalStressForHigherLayers/(upliftFactor * VolumicWeightOfWater);
            return product + TopOfLayerToBeEvaluated;
        }

        /// <summary>
        /// Callers set IsUseOvenDryUnitWeight on the result themselves.
        /// </summary>
        private SoilVolumeMassCalculator CreateSoilVolumeMassCalculator()
        {
            return new SoilVolumeMassCalculator
                       {
                           PhreaticLevel = PhreaticLevel,
                           SoilProfile = SoilProfile,
                           TopOfLayerToBeEvaluated = TopOfLayerToBeEvaluated,
                           SurfaceLevel = SurfaceLevel,
                           VolumicWeightOfWater = VolumicWeightOfWater
                       };
        }
    }
}
