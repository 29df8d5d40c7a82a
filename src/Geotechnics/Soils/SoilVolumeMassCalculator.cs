using System;
using System.Linq;

namespace Quarovan.Geotechnics.Soils
{
    /// <summary>
    /// The total vertical stress of the soil and water above a level.
    /// </summary>
    public class SoilVolumeMassCalculator
    {
        public SoilProfile1D SoilProfile { get; set; }

        public double TopOfLayerToBeEvaluated { get; set; }

        public double SurfaceLevel { get; set; }

        public double PhreaticLevel { get; set; }

        public double VolumicWeightOfWater { get; set; }

        public bool IsUseOvenDryUnitWeight { get; set; }

        /// <summary>
        /// The stress (kN/m2) at TopOfLayerToBeEvaluated of the soil between that level and
        /// SurfaceLevel, plus the water standing above the surface.
        /// </summary>
        public double Calculate()
        {
            var layers = SoilProfile.Layers.OrderBy(l => l).ToList();
            double stress = 0.0;
            for (int i = 0; i < layers.Count; i++)
            {
                double top = Math.Min(layers[i].TopLevel, SurfaceLevel);
                double bottom = Math.Max(i + 1 < layers.Count ? layers[i + 1].TopLevel : SoilProfile.BottomLevel, TopOfLayerToBeEvaluated);
                double heightAbovePhreaticLevel = Math.Max(0.0, top - Math.Max(bottom, PhreaticLevel));
                double heightBelowPhreaticLevel = Math.Max(0.0, Math.Min(top, PhreaticLevel) - bottom);
                Soil soil = layers[i].Soil;
                stress += heightAbovePhreaticLevel * (IsUseOvenDryUnitWeight ? soil.DryUnitWeight : soil.AbovePhreaticLevel) +
                          heightBelowPhreaticLevel * soil.BelowPhreaticLevel;
            }
            if (PhreaticLevel > SurfaceLevel)
            {
                stress += (PhreaticLevel - SurfaceLevel) * VolumicWeightOfWater;
            }
            return stress;
        }
    }
}
