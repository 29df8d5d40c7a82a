/*
 * Builds the shared test fixture: a clay dike body on a 5 m clay cover over a sand aquifer down to
 * -20 m, plus a location whose surface line follows the same outline and carries characteristic
 * points and water levels. Each call returns new objects, so a test can edit its own copy. The two
 * soils, however, are single static instances shared by every layer. The assembly attribute runs
 * tests one at a time, which matters because the editing tests subscribe to static change events.
 */
using System.Linq;
using Quarovan.Geometry;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geotechnics.WaternetCreator;
using Quarovan.Standard.Language;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Quarovan.Geotechnics.WaternetCreator.Tests
{
    /// <summary>
    /// A small clay dike on a clay cover over a sand aquifer, X from the river side (0) to the
    /// polder side (60).
    /// </summary>
    internal static class Dike
    {
        /// <summary>
        /// Unit weights above and below the phreatic level and oven-dry; the soil and uplift tests
        /// compute their expected stresses from these numbers.
        /// </summary>
        public static readonly Soil Clay = new Soil { AbovePhreaticLevel = 17, BelowPhreaticLevel = 18, DryUnitWeight = 15 };
        public static readonly Soil Sand = new Soil { AbovePhreaticLevel = 18, BelowPhreaticLevel = 20, DryUnitWeight = 16 };

        /// <summary>
        /// xz holds x,z pairs in loop order, and an odd count throws on the last xz[i + 1]. Aquifer
        /// layers get Sand and the others get Clay.
        /// </summary>
        public static SoilLayer2D Layer(bool isAquifer, params double[] xz)
        {
            var loop = new GeometryLoop();
            for (int i = 0; i < xz.Length; i += 2)
            {
                loop.Points.Add(new GeometryPoint(xz[i], xz[i + 1]));
            }
            return new SoilLayer2D { IsAquifer = isAquifer, Soil = isAquifer ? Sand : Clay, GeometrySurface = new GeometrySurface { OuterLoop = loop } };
        }

        public static SoilProfile2D CreateSoilProfile2D()
        {
            var profile = new SoilProfile2D { Geometry = new GeometryData { Left = 0, Right = 60 } };
            // Surface order matters because tests address the dike body as 0, the cover as 1 and
            // the aquifer as 2. The body shares the cover's vertices at x 10 and 35.
            profile.Surfaces.Add(Layer(false, 10, 0, 20, 5, 25, 5, 35, 0));
            profile.Surfaces.Add(Layer(false, 0, 0, 10, 0, 35, 0, 60, 0, 60, -5, 0, -5));
            profile.Surfaces.Add(Layer(true, 0, -5, 60, -5, 60, -20, 0, -20));
            return profile;
        }

        public static Location CreateLocation()
        {
            var surfaceLine = new SurfaceLine2();
            // Same outline as the top of the soil profile, read as x,z pairs.
            foreach (var point in new[] { 0, 0, 10, 0, 20, 5, 25, 5, 35, 0, 60, 0 }.Chunk(2))
            {
                surfaceLine.Geometry.Points.Add(new GeometryPoint(point[0], point[1]));
            }
            Mark(surfaceLine, CharacteristicPointType.SurfaceLevelOutside, 0, 0);
            Mark(surfaceLine, CharacteristicPointType.DikeToeAtRiver, 10, 0);
            Mark(surfaceLine, CharacteristicPointType.DikeTopAtRiver, 20, 5);
            Mark(surfaceLine, CharacteristicPointType.TrafficLoadOutside, 21, 5);
            Mark(surfaceLine, CharacteristicPointType.TrafficLoadInside, 24, 5);
            Mark(surfaceLine, CharacteristicPointType.DikeTopAtPolder, 25, 5);
            Mark(surfaceLine, CharacteristicPointType.DikeToeAtPolder, 35, 0);
            // Both ditch points lie on the flat polder surface at z 0.
            Mark(surfaceLine, CharacteristicPointType.DitchDikeSide, 40, 0);
            Mark(surfaceLine, CharacteristicPointType.DitchPolderSide, 45, 0);
            Mark(surfaceLine, CharacteristicPointType.SurfaceLevelInside, 60, 0);

            // The river level 4.0 above the average 3.5, and head 2 values at or below the river
            // level, keep this location free of validation results.
            return new Location
            {
                Surfaceline = surfaceLine,
                SoilProfile2D = CreateSoilProfile2D(),
                WaternetCreationMode = WaternetCreationMode.CreateWaternet,
                WaterLevelRiver = 4.0,
                WaterLevelRiverAverage = 3.5,
                WaterLevelPolder = -0.5,
                LeakageLengthOutwardsPl3 = 50,
                LeakageLengthInwardsPl3 = 50,
                HeadInPLLine2Outwards = 3.8,
                HeadInPLLine2Inwards = 4.0,
                MinimumLevelPhreaticLineAtDikeTopRiver = 1.0,
                MinimumLevelPhreaticLineAtDikeTopPolder = 0.0
            };
        }

        /// <summary>
        /// Looks up a localized message by key against the Location type, so tests compare with
        /// whatever text the Location resources hold.
        /// </summary>
        public static string Text(string key)
        {
            return LocalizationManager.GetTranslatedText(typeof(Location), key);
        }

        private static void Mark(SurfaceLine2 surfaceLine, CharacteristicPointType type, double x, double z)
        {
            surfaceLine.CharacteristicPoints[type] = new GeometryPoint(x, z);
        }
    }
}
