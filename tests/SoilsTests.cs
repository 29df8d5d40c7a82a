/*
 * Checks the soil model: cutting a 2D profile into a 1D profile at a given x, finding aquifer
 * layers in a 1D profile, and summing the weight of soil and water above a level. Expected values
 * come from the shared dike fixture or from small profiles built in place.
 */
using System.Linq;
using Quarovan.Geotechnics.Soils;
using Xunit;

namespace Quarovan.Geotechnics.WaternetCreator.Tests
{
    public class SoilsTests
    {
        [Fact]
        public void GetSoilProfile1D_CountsAVertexOnceAndKeepsTheLayersEndingAtTheGeometryEnd()
        {
            var profile = Dike.CreateSoilProfile2D();

            // At the polder-side dike top, x 25, the section meets the body, the cover and the
            // aquifer, and the profile bottom is -20.
            var atDikeTop = profile.GetSoilProfile1D(25);
            Assert.Equal(new[] { 5.0, 0.0, -5.0 }, atDikeTop.Layers.Select(l => l.TopLevel));
            Assert.Equal(-20.0, atDikeTop.BottomLevel);

            // The dike body only touches the section at its toe.
            Assert.Equal(new[] { 0.0, -5.0 }, profile.GetSoilProfile1D(10).Layers.Select(l => l.TopLevel));

            // At the right edge, x 60, layers whose outlines end exactly there are still found,
            // along with their soil and aquifer flag.
            var atRightEnd = profile.GetSoilProfile1D(60);
            Assert.Equal(new[] { 0.0, -5.0 }, atRightEnd.Layers.Select(l => l.TopLevel));
            Assert.Same(Dike.Sand, atRightEnd.Layers[1].Soil);
            Assert.True(atRightEnd.Layers[1].IsAquifer);
        }

        [Fact]
        public void BottomAndInBetweenAquiferLayers_AreTheUpperLayersOfTheirAquiferGroups()
        {
            // Tops run from 0 to -5 one metre apart, with aquifer groups at -1 to -2 and from -4
            // to the bottom. The list is then reversed to bottom first, and each property is
            // expected to return the top layer of its group.
            var profile = new SoilProfile1D { BottomLevel = -20 };
            bool[] isAquifer = { false, true, true, false, true, true };
            for (int i = 0; i < isAquifer.Length; i++)
            {
                profile.Layers.Add(new SoilLayer1D { TopLevel = -i, IsAquifer = isAquifer[i] });
            }
            profile.Layers.Reverse();

            Assert.Equal(-4.0, profile.BottomAquiferLayer.TopLevel);
            Assert.Equal(-1.0, profile.InBetweenAquiferLayer.TopLevel);

            // Making -3 sand joins both groups into one from -1 down, so no in-between aquifer is
            // left.
            profile.Layers.Single(l => l.TopLevel == -3).IsAquifer = true;
            Assert.Equal(-1.0, profile.BottomAquiferLayer.TopLevel);
            Assert.Null(profile.InBetweenAquiferLayer);

            // Without any aquifer, the bottom aquifer layer is null.
            profile.Layers.ForEach(l => l.IsAquifer = false);
            Assert.Null(profile.BottomAquiferLayer);
        }

        [Fact]
        public void SoilVolumeMassCalculator_WeighsSoilAboveAndBelowThePhreaticLevelAndWaterAboveTheSurface()
        {
            var profile = new SoilProfile1D { BottomLevel = -10 };
            profile.Layers.Add(new SoilLayer1D { TopLevel = 2, Soil = Dike.Clay });
            profile.Layers.Add(new SoilLayer1D { TopLevel = -4, Soil = Dike.Sand });
            // The clay top at 2 lies above the surface level 0, so counting starts at 0 and stops
            // at the evaluated top -6.
            var calculator = new SoilVolumeMassCalculator { SoilProfile = profile, SurfaceLevel = 0, TopOfLayerToBeEvaluated = -6, PhreaticLevel = -1, VolumicWeightOfWater = 10 };

            // Clay from 0 to -4 (1 m above the phreatic level), sand from -4 to -6.
            Assert.Equal(1 * 17 + 3 * 18 + 2 * 20, calculator.Calculate(), 9);

            // With the phreatic level 1.5 above the surface, 1.5 m of water at 10 is added and all
            // soil weighs its below-phreatic weight: 15 + 72 + 40 = 127.
            calculator.PhreaticLevel = 1.5;
            Assert.Equal(1.5 * 10 + 4 * 18 + 2 * 20, calculator.Calculate(), 9);
        }
    }
}
