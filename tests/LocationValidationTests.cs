/*
 * Checks Location validation: the full Validate pass and the separate checks for aquifers, the
 * soil profile and the river level. Expected messages are taken from the localized texts by key,
 * and their order, severity and subject are compared. Validate is expected to report warnings and
 * go on, but to stop after a check that reports errors, and to report nothing in
 * FillInWaternetValues mode.
 */
using System.Linq;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geotechnics.WaternetCreator;
using Quarovan.Standard.Validation;
using Xunit;

namespace Quarovan.Geotechnics.WaternetCreator.Tests
{
    public class LocationValidationTests
    {
        /// <summary>
        /// Reduces results to their texts so that a whole ordered list can be compared in one
        /// assertion.
        /// </summary>
        private static string[] Texts(ValidationResult[] results)
        {
            return results.Select(r => r.Text).ToArray();
        }

        [Fact]
        public void Validate_ReportsMissingAndMisplacedInput_AndStopsAtErrors()
        {
            var location = Dike.CreateLocation();
            Assert.Empty(location.Validate());

            // Missing the river-side dike top, and with the polder level 6.0 above both the
            // polder-side dike top (5) and the inside surface (0), three errors come in that
            // order. The average 4.5 above the river level 4.0 is not reported, because validation
            // stops at these errors.
            location.Surfaceline.CharacteristicPoints.Remove(CharacteristicPointType.DikeTopAtRiver);
            location.WaterLevelPolder = 6.0;
            location.WaterLevelRiverAverage = 4.5;
            var results = location.Validate();

            // This message is compared with literal English text, so it also pins the default
            // language of the localized message.
            Assert.Equal("The surface line has no dike top at the river side.", results[0].Text);
            Assert.Equal(new[] { Dike.Text("DikeTopAtRiverNotPresent"), Dike.Text("WaterLevelPolderGreaterThanDikeTopAtPolder"), Dike.Text("WaterLevelPolderGreaterThanSurfaceLevelInside") }, Texts(results));
            Assert.All(results, r => Assert.Equal(ValidationResultType.Error, r.MessageType));
            Assert.All(results, r => Assert.Same(location, r.Subject));

            // A missing surface line is reported alone.
            location.Surfaceline = null;
            Assert.Equal(new[] { Dike.Text("SurfaceLineNotPresent") }, Texts(location.Validate()));

            // In FillInWaternetValues mode, even the missing surface line gives no result.
            location.WaternetCreationMode = WaternetCreationMode.FillInWaternetValues;
            Assert.Empty(location.Validate());

            // Only a 1D profile: there is no 2D profile whose aquifers could be checked.
            location = Dike.CreateLocation();
            // The 1D profile is taken at the river-side dike toe, x 10.
            location.SoilProfile1D = location.SoilProfile2D.GetSoilProfile1D(10);
            location.SoilProfile2D = null;
            Assert.Empty(location.Validate());
        }

        [Fact]
        public void Validate_GoesOnPastWarnings()
        {
            var location = Dike.CreateLocation();
            // The missing polder-side ditch point is only a warning, so three errors still follow:
            // average 4.5 above river 4.0, an inward head 2 of 4.5, and an aquifer ending at x 50
            // of 60.
            location.Surfaceline.CharacteristicPoints.Remove(CharacteristicPointType.DitchPolderSide);
            location.WaterLevelRiverAverage = 4.5;
            location.HeadInPLLine2Inwards = 4.5;
            location.SoilProfile2D.Surfaces[2] = Dike.Layer(true, 0, -5, 50, -5, 50, -20, 0, -20);

            var results = location.Validate();

            Assert.Equal(new[] { ValidationResultType.Warning, ValidationResultType.Error, ValidationResultType.Error, ValidationResultType.Error }, results.Select(r => r.MessageType));
            Assert.Equal(new[] { Dike.Text("DitchPointsNotComplete"), Dike.Text("AverageHighWaterLevelMoreThanWaterLevelRiver"), Dike.Text("SlopeOfHead2TooSteep"), Dike.Text("NoAquiferCompleteWidth") }, Texts(results));
        }

        /// <summary>
        /// Each row places the drainage construction of a sand dike on clay. NaN means no
        /// coordinates, and x 40 lies past the polder-side toe at 35. At x 30 the slope from (25,
        /// 5) to (35, 0) is at z 2.5, so z 3 is above the dike, while z -1 is below the polder
        /// level -0.5.
        /// </summary>
        [Theory]
        [InlineData(double.NaN, double.NaN, "CoordinatesDrainageConstructionNotPresent")]
        [InlineData(40.0, 0.0, "DrainageConstructionMustBeSituatedBetweenDikeTopAndDikeToe")]
        [InlineData(30.0, 3.0, "DrainageConstructionOutsideTheDike")]
        [InlineData(30.0, -1.0, "DrainageConstructionBelowWaterLevelPolder")]
        public void Validate_PlacesTheDrainageConstructionInsideTheDikeAndAboveThePolderLevel(double x, double z, string key)
        {
            var location = Dike.CreateLocation();
            location.DikeSoilScenario = DikeSoilScenario.SandDikeOnClay;
            location.DrainageConstructionPresent = true;
            location.XCoordMiddleDrainageConstruction = x;
            location.ZCoordMiddleDrainageConstruction = z;

            Assert.Equal(new[] { Dike.Text(key) }, Texts(location.Validate()));

            // Under the Offsets method, no drainage construction result is expected.
            location.PlLineCreationMethod = PlLineCreationMethod.Offsets;
            Assert.Empty(location.Validate());
        }

        [Fact]
        public void ValidateAquifers_NeedsAnAquiferOverTheWholeWidthAndNoneDirectlyBelowTheDike()
        {
            var location = Dike.CreateLocation();
            Assert.Empty(location.ValidateAquifers());

            // The aquifer stops at x 50 of the 60-wide profile, and the result names that layer as
            // its subject rather than the location.
            var narrowAquifer = Dike.Layer(true, 0, -5, 50, -5, 50, -20, 0, -20);
            location.SoilProfile2D.Surfaces[2] = narrowAquifer;
            var narrow = location.ValidateAquifers().Single();
            Assert.Equal(Dike.Text("NoAquiferCompleteWidth"), narrow.Text);
            Assert.Same(narrowAquifer, narrow.Subject);

            // With no aquifer left at all, the message becomes NoAquifer.
            narrowAquifer.IsAquifer = false;
            Assert.Equal(new[] { Dike.Text("NoAquifer") }, Texts(location.ValidateAquifers()));

            // Sand straight below the polder-side toe of a dike without sand.
            location = Dike.CreateLocation();
            // Marking the clay cover as aquifer puts sand directly under the dike.
            location.SoilProfile2D.Surfaces[1].IsAquifer = true;
            Assert.Equal(new[] { Dike.Text("FirstLayerBelowDikeIsAquifer") }, Texts(location.ValidateAquifers()));

            // A sand dike body at the polder-side dike top of a clay dike on sand.
            location = Dike.CreateLocation();
            // Marking the dike body as aquifer gives these two results in this order.
            location.DikeSoilScenario = DikeSoilScenario.ClayDikeOnSand;
            Assert.Empty(location.ValidateAquifers());
            location.SoilProfile2D.Surfaces[0].IsAquifer = true;
            Assert.Equal(new[] { Dike.Text("NoAquiferCompleteWidth"), Dike.Text("DikeIsAquifer") }, Texts(location.ValidateAquifers()));
        }

        [Fact]
        public void ValidateSoilProfile_AllowsAtMostOneInBetweenAquiferAtTheRiverSideDikeToe()
        {
            var location = Dike.CreateLocation();
            var profile = location.SoilProfile2D;
            // The cover is split into clay 0 to -1, sand -1 to -2 and clay -2 to -5, leaving one
            // aquifer above the bottom sand. The check also fills SoilProfile1D at the river-side
            // toe with tops 0, -1, -2 and -5.
            profile.Surfaces[1] = Dike.Layer(false, 0, 0, 10, 0, 35, 0, 60, 0, 60, -1, 0, -1);
            profile.Surfaces.Add(Dike.Layer(true, 0, -1, 60, -1, 60, -2, 0, -2));
            profile.Surfaces.Add(Dike.Layer(false, 0, -2, 60, -2, 60, -5, 0, -5));
            Assert.Empty(location.ValidateSoilProfile());
            Assert.Equal(new[] { 0.0, -1.0, -2.0, -5.0 }, location.SoilProfile1D.Layers.Select(l => l.TopLevel));

            // Stacked sand layers are one aquifer; clay between them makes two.
            profile.Surfaces[4] = Dike.Layer(true, 0, -2, 60, -2, 60, -3, 0, -3);
            // After this, the layers from -1 down are sand, sand and sand, then clay from -4, then
            // the bottom sand.
            profile.Surfaces.Add(Dike.Layer(true, 0, -3, 60, -3, 60, -4, 0, -4));
            profile.Surfaces.Add(Dike.Layer(false, 0, -4, 60, -4, 60, -5, 0, -5));
            Assert.Empty(location.ValidateSoilProfile());

            // Turning the -2 to -3 layer into clay splits the sand into -1 to -2 and -3 to -4,
            // giving two in-between aquifers.
            profile.Surfaces[4].IsAquifer = false;
            var result = location.ValidateSoilProfile().Single();
            Assert.Equal(Dike.Text("MoreThanOneInBetweenAquiferPresent"), result.Text);

            // In CreatePhreaticAndHeadLinesOnly mode, the in-between aquifer count is not checked.
            location.WaternetCreationMode = WaternetCreationMode.CreatePhreaticAndHeadLinesOnly;
            Assert.Empty(location.ValidateSoilProfile());
        }

        [Fact]
        public void ValidateWaterLevelRiver_NeedsTheRiverLevelForInwardsOrRingtoetsWti2017()
        {
            var location = Dike.CreateLocation();
            Assert.Empty(location.ValidateWaterLevelRiver());

            // A NaN river level counts as missing.
            location.WaterLevelRiver = double.NaN;
            Assert.Equal(new[] { Dike.Text("WaterLevelRiverNotPresent") }, Texts(location.ValidateWaterLevelRiver()));

            // Outwards, the level is still required under the default method and is dropped only
            // with Offsets; FillInWaternetValues drops the check even inwards.
            location.Inwards = false;
            Assert.Single(location.ValidateWaterLevelRiver());
            location.PlLineCreationMethod = PlLineCreationMethod.Offsets;
            Assert.Empty(location.ValidateWaterLevelRiver());

            location.Inwards = true;
            location.WaternetCreationMode = WaternetCreationMode.FillInWaternetValues;
            Assert.Empty(location.ValidateWaterLevelRiver());
        }
    }
}
