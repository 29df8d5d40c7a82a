/*
 * Checks how editing a Location is published and how its setters, visibility, enabled state,
 * option lists and derived heads react to each other. Tests subscribe to the static before- and
 * after-change events of the data event publisher. They keep only events whose sender is the
 * location under test and record them in order as text. Handlers are removed in finally blocks so
 * that a failing assertion leaves no subscriber behind for later tests.
 */
using System.Collections.Generic;
using System.Linq;
using Quarovan.Geotechnics.WaternetCreator;
using Quarovan.Standard.EventPublisher;
using Xunit;

namespace Quarovan.Geotechnics.WaternetCreator.Tests
{
    public class LocationEditingTests
    {
        private readonly List<string> events = new List<string>();

        private void Record(object sender, PublishEventArgs e, string eventType, object watched)
        {
            // Other senders are dropped, so a change inside the piezometric heads only counts when
            // it is published with the location as sender.
            if (ReferenceEquals(sender, watched))
            {
                events.Add(eventType + " " + e.PropertyName);
            }
        }

        [Fact]
        public void Setters_PublishTheirChangesAndApplyTheCoupledRules()
        {
            var location = Dike.CreateLocation();
            location.DikeSoilScenario = DikeSoilScenario.SandDikeOnClay;
            location.DrainageConstructionPresent = true;
            location.WaternetCreationMode = WaternetCreationMode.CreatePhreaticAndHeadLinesOnly;
            location.HeadInPLLine3 = 1.0;
            location.HeadInPLLine4 = 2.0;
            // The setup above runs before subscribing, so none of it is recorded.
            System.EventHandler<PublishEventArgs> before = (s, e) => Record(s, e, "Before", location);
            System.EventHandler<PublishEventArgs> after = (s, e) => Record(s, e, "After", location);
            DataEventPublisher.OnBeforeChange += before;
            DataEventPublisher.OnAfterChange += after;
            try
            {
                // With heads 3 and 4 at 1.0 and 2.0 in CreatePhreaticAndHeadLinesOnly mode, a
                // river level of 3.0 is expected to overwrite both heads, yet only the river level
                // change is published.
                location.WaterLevelRiver = 3.0;
                Assert.Equal(new[] { "Before WaterLevelRiver", "After WaterLevelRiver" }, events);
                Assert.Equal(3.0, location.HeadInPLLine3);
                Assert.Equal(3.0, location.HeadInPLLine4);

                events.Clear();
                // Switching to a clay dike on sand clears the drainage construction, and that
                // dependent change is published nested inside the scenario's own before and after
                // events.
                location.DikeSoilScenario = DikeSoilScenario.ClayDikeOnSand;
                Assert.False(location.DrainageConstructionPresent);
                Assert.Equal(new[] { "Before DikeSoilScenario", "Before DrainageConstructionPresent", "After DrainageConstructionPresent", "After DikeSoilScenario" }, events);
                // Under this scenario, setting true still leaves the flag false.
                location.DrainageConstructionPresent = true;
                Assert.False(location.DrainageConstructionPresent);

                // The Offsets method does not offer CreatePhreaticAndHeadLinesOnly, so the mode
                // falls back to CreateWaternet.
                location.PlLineCreationMethod = PlLineCreationMethod.Offsets;
                Assert.Equal(WaternetCreationMode.CreateWaternet, location.WaternetCreationMode);
            }
            finally
            {
                DataEventPublisher.OnBeforeChange -= before;
                DataEventPublisher.OnAfterChange -= after;
                location.Dispose();
            }
        }

        [Fact]
        public void PiezometricHeads_ChangeIsPublishedOnceAsAChangeOfTheLocation()
        {
            var location = Dike.CreateLocation();
            System.EventHandler<PublishEventArgs> after = (s, e) => Record(s, e, "After", location);
            DataEventPublisher.OnAfterChange += after;
            try
            {
                // Changes made on the heads object reach the location as one after event with an
                // empty property name, and HeadPl1 reads back as the polder water level.
                var oldHeads = location.PiezometricHeads;
                oldHeads.HeadPl1 = -1.0;
                Assert.Equal(new[] { "After " }, events);
                Assert.Equal(-1.0, location.WaterLevelPolder);

                var newHeads = new PiezometricHeads();
                // After replacement, only the new heads object is forwarded and edits to the old
                // one are ignored.
                location.PiezometricHeads = newHeads;
                events.Clear();
                oldHeads.LeakageLengthInwardsPl4 = 10;
                Assert.Empty(events);
                newHeads.LeakageLengthInwardsPl4 = 10;
                Assert.Equal(new[] { "After " }, events);
                Assert.Equal(10, location.LeakageLengthInwardsPl4);

                // Dispose is expected to stop forwarding from the current heads object too.
                location.Dispose();
                events.Clear();
                newHeads.HeadPl2 = 2.0;
                Assert.Empty(events);
            }
            finally
            {
                DataEventPublisher.OnAfterChange -= after;
            }
        }

        [Fact]
        public void IsVisibleAndIsEnabled_FollowTheModeMethodAndScenario()
        {
            // The default method shows the minimum phreatic levels at the dike top and hides head
            // 3 and the offset fields; the offsets appear once default offsets are switched off.
            var location = Dike.CreateLocation();
            Assert.True(location.IsVisible("MinimumLevelPhreaticLineAtDikeTopRiver"));
            Assert.False(location.IsVisible("HeadInPLLine3"));
            Assert.False(location.IsVisible("PlLineOffsetBelowDikeToeAtPolder"));
            Assert.False(location.IsVisible("PlLineOffsetBelowPointBRingtoetsWti2017"));
            location.UseDefaultOffsets = false;
            Assert.True(location.IsVisible("PlLineOffsetBelowPointBRingtoetsWti2017"));
            Assert.True(location.IsVisible("PlLineOffsetBelowDikeToeAtPolder"));
            Assert.False(location.IsVisible("WaterLevelRiverLow"));
            Assert.False(location.IsVisible("XCoordMiddleDrainageConstruction"));
            // Under Offsets the dike top minimums hide and head 3 shows. FillInWaternetValues then
            // hides head 3 again but keeps the mode itself visible.
            location.PlLineCreationMethod = PlLineCreationMethod.Offsets;
            Assert.False(location.IsVisible("MinimumLevelPhreaticLineAtDikeTopRiver"));
            Assert.True(location.IsVisible("HeadInPLLine3"));
            location.WaternetCreationMode = WaternetCreationMode.FillInWaternetValues;
            Assert.False(location.IsVisible("HeadInPLLine3"));
            Assert.True(location.IsVisible("WaternetCreationMode"));

            // With the scenario left at its default, the drainage construction is disabled.
            Assert.False(location.IsEnabled("DrainageConstructionPresent"));
            Assert.True(location.IsEnabled("LeakageLengthInwardsPl3"));
            // No aquifer between the dike and the bottom sand at the polder-side dike top.
            Assert.False(location.IsEnabled("HeadInPLLine4"));
            // Replacing the cover with clay, a sand layer from -2 to -3 and clay again puts an
            // aquifer between the dike and the bottom sand, which enables head 4.
            location.SoilProfile2D.Surfaces[1] = Dike.Layer(false, 0, 0, 10, 0, 35, 0, 60, 0, 60, -2, 0, -2);
            location.SoilProfile2D.Surfaces.Add(Dike.Layer(true, 0, -2, 60, -2, 60, -3, 0, -3));
            location.SoilProfile2D.Surfaces.Add(Dike.Layer(false, 0, -3, 60, -3, 60, -5, 0, -5));
            Assert.True(location.IsEnabled("HeadInPLLine4"));
            // Without a 2D profile, the outward leakage length for PL 4 is expected to stay
            // enabled.
            location.SoilProfile2D = null;
            Assert.True(location.IsEnabled("LeakageLengthOutwardsPl4"));

            // A sand dike on sand enables the drainage construction and disables both outward
            // leakage lengths.
            location.DikeSoilScenario = DikeSoilScenario.SandDikeOnSand;
            Assert.True(location.IsEnabled("DrainageConstructionPresent"));
            Assert.False(location.IsEnabled("LeakageLengthOutwardsPl4"));
            Assert.False(location.IsEnabled("LeakageLengthOutwardsPl3"));
        }

        [Fact]
        public void GetDomain_OffersCreatePhreaticAndHeadLinesOnlyWithRingtoetsWti2017Only()
        {
            var location = new Location();
            // A new location offers all three modes. Offsets drops CreatePhreaticAndHeadLinesOnly,
            // and DikeSoilScenario has no restricted list, hence null.
            Assert.Equal(3, location.GetDomain("WaternetCreationMode").Count);
            location.PlLineCreationMethod = PlLineCreationMethod.Offsets;
            Assert.Equal(new[] { WaternetCreationMode.CreateWaternet, WaternetCreationMode.FillInWaternetValues }, location.GetDomain("WaternetCreationMode").Cast<WaternetCreationMode>());
            Assert.Null(location.GetDomain("DikeSoilScenario"));
        }

        [Fact]
        public void CorrectedHeadsInPLLine2_AreCappedAtTheAverageElseTheRiverLevel()
        {
            // With no river levels set, the outward head 3.8 comes back unchanged. River level 4.0
            // caps the inward 4.2 at 4.0, and once the average 3.5 is set it caps both heads at
            // 3.5.
            var location = new Location { HeadInPLLine2Outwards = 3.8, HeadInPLLine2Inwards = 4.2 };
            Assert.Equal(3.8, location.CorrectedHeadInPLLine2Outwards);
            location.WaterLevelRiver = 4.0;
            Assert.Equal(4.0, location.CorrectedHeadInPLLine2Inwards);
            location.WaterLevelRiverAverage = 3.5;
            Assert.Equal(3.5, location.CorrectedHeadInPLLine2Outwards);
            Assert.Equal(3.5, location.CorrectedHeadInPLLine2Inwards);
        }
    }
}
