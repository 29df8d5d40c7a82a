/*
 * Builds one cross section by hand and hands it to a Location with water levels, leakage lengths
 * and heads. The section has a surface line with marked points and a 2D soil profile of a clay
 * dike body, a clay cover and a sand aquifer. It prints the messages of three validations of that
 * Location. It then cuts the profile at the polder-side dike toe into a 1D section and prints the
 * uplift factor for the Location's PL3 head at the top of the sand.
 */
using System;
using Quarovan.Geometry;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;
using Quarovan.Geotechnics.WaternetCreator;
using Quarovan.Standard.Validation;

namespace Quarovan.Geotechnics.WaternetCreator.Example
{
    /// <summary>
    /// Checks the input of one small clay dike on a clay cover over sand, and the uplift safety of
    /// the cover at the polder-side dike toe.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var surfaceLine = new SurfaceLine2();
            // types and xz run in step: point i takes xz[2i] and xz[2i+1], so (20, 5) becomes
            // DikeTopAtRiver, and both arrays must keep this order and length.
            var types = new[] { CharacteristicPointType.SurfaceLevelOutside, CharacteristicPointType.DikeToeAtRiver, CharacteristicPointType.DikeTopAtRiver,
                                CharacteristicPointType.DikeTopAtPolder, CharacteristicPointType.DikeToeAtPolder, CharacteristicPointType.SurfaceLevelInside };
            var xz = new double[] { 0, 0, 10, 0, 20, 5, 25, 5, 35, 0, 60, 0 };
            for (int i = 0; i < types.Length; i++)
            {
                var point = new GeometryPoint(xz[2 * i], xz[2 * i + 1]);
                surfaceLine.Geometry.Points.Add(point);
                // The same GeometryPoint object goes into the line and the point set, so changing
                // one changes the other.
                surfaceLine.CharacteristicPoints[types[i]] = point;
            }
            // These four points are marked but not added to the line, yet each lies on it:
            // GetZAtX(21) on the crest gives 5 and GetZAtX(40) gives 0.
            surfaceLine.CharacteristicPoints[CharacteristicPointType.TrafficLoadOutside] = new GeometryPoint(21, 5);
            surfaceLine.CharacteristicPoints[CharacteristicPointType.TrafficLoadInside] = new GeometryPoint(24, 5);
            surfaceLine.CharacteristicPoints[CharacteristicPointType.DitchDikeSide] = new GeometryPoint(40, 0);
            surfaceLine.CharacteristicPoints[CharacteristicPointType.DitchPolderSide] = new GeometryPoint(45, 0);

            var clay = new Soil { AbovePhreaticLevel = 17, BelowPhreaticLevel = 18, DryUnitWeight = 15 };
            var sand = new Soil { AbovePhreaticLevel = 18, BelowPhreaticLevel = 20, DryUnitWeight = 16 };
            // Left and Right match the surface line's X range of 0 to 60.
            var soilProfile = new SoilProfile2D { Geometry = new GeometryData { Left = 0, Right = 60 } };
            // The dike body runs from toe (10, 0) to toe (35, 0) on top of the cover, and only the
            // sand layer below is an aquifer.
            soilProfile.Surfaces.Add(CreateLayer(clay, false, 10, 0, 20, 5, 25, 5, 35, 0));
            soilProfile.Surfaces.Add(CreateLayer(clay, false, 0, 0, 60, 0, 60, -5, 0, -5));
            soilProfile.Surfaces.Add(CreateLayer(sand, true, 0, -5, 60, -5, 60, -20, 0, -20));

            using (var location = new Location
                   {
                       Surfaceline = surfaceLine, SoilProfile2D = soilProfile, WaternetCreationMode = WaternetCreationMode.CreateWaternet,
                       WaterLevelRiver = 4.0, WaterLevelRiverAverage = 3.5, WaterLevelPolder = -0.5,
                       LeakageLengthOutwardsPl3 = 50, LeakageLengthInwardsPl3 = 50, HeadInPLLine2Outwards = 3.8, HeadInPLLine2Inwards = 4.0,
                       MinimumLevelPhreaticLineAtDikeTopRiver = 1.0, MinimumLevelPhreaticLineAtDikeTopPolder = 0.0
                   })
            {
                Print("Validate", location.Validate());
                Print("ValidateSoilProfile", location.ValidateSoilProfile());
                Print("ValidateWaterLevelRiver", location.ValidateWaterLevelRiver());

                var dikeToeAtPolder = surfaceLine.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder);
                // At x = 35 the dike body meets the line only at level 0, which gives no layer;
                // the cover gives clay from 0 to -5 and the sand -5 to -20, so BottomLevel is -20.
                var section = soilProfile.GetSoilProfile1D(dikeToeAtPolder.X);
                // BottomAquiferLayer is the sand, so level -5 is evaluated; with no aquifer at x
                // it would be null and reading TopLevel would throw.
                var calculator = new UpliftCalculatorWTI
                                 {
                                     SoilProfile = section, SurfaceLevel = dikeToeAtPolder.Z, PhreaticLevel = location.WaterLevelPolder,
                                     TopOfLayerToBeEvaluated = section.BottomAquiferLayer.TopLevel
                                 };
                Console.WriteLine("Uplift factor at the polder-side dike toe for PL3 head {0:F2} m: {1:F3}",
                                  location.HeadInPLLine3, calculator.CalculateUpliftFactor(location.HeadInPLLine3));
            }
        }

        /// <summary>
        /// xz holds x, z pairs in loop order, so its length must be even; the loop closes from the
        /// last point back to the first.
        /// </summary>
        private static SoilLayer2D CreateLayer(Soil soil, bool isAquifer, params double[] xz)
        {
            var loop = new GeometryLoop();
            for (int i = 0; i < xz.Length; i += 2)
            {
                loop.Points.Add(new GeometryPoint(xz[i], xz[i + 1]));
            }
            return new SoilLayer2D { Soil = soil, IsAquifer = isAquifer, GeometrySurface = new GeometrySurface { OuterLoop = loop } };
        }

        private static void Print(string validation, ValidationResult[] results)
        {
            // An empty result still prints its header line, ending in no messages.
            Console.WriteLine(validation + ": " + (results.Length == 0 ? "no messages" : ""));
            foreach (ValidationResult result in results)
            {
                Console.WriteLine("  {0}: {1}", result.MessageType, result.Text);
            }
        }
    }
}
