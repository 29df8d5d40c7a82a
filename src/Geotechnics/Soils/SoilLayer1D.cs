using System;

namespace Quarovan.Geotechnics.Soils
{
    /// <summary>
    /// A layer of a 1D profile. It reaches down to the top of the next lower layer, the lowest one
    /// to the profile's BottomLevel. Layers sort top layer first.
    /// </summary>
    public class SoilLayer1D : IComparable<SoilLayer1D>
    {
        public double TopLevel { get; set; }

        public bool IsAquifer { get; set; }

        public Soil Soil { get; set; }

        public int CompareTo(SoilLayer1D other)
        {
            return other.TopLevel.CompareTo(TopLevel);
        }
    }
}
