namespace Quarovan.Geotechnics.Soils
{
    /// <summary>
    /// The unit weights of a soil, in kN/m3.
    /// </summary>
    public class Soil
    {
        public double AbovePhreaticLevel { get; set; }

        public double BelowPhreaticLevel { get; set; }

        public double DryUnitWeight { get; set; }
    }
}
