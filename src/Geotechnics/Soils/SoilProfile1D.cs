using System.Collections.Generic;
using System.Linq;

namespace Quarovan.Geotechnics.Soils
{
    /// <summary>
    /// The layers below one point of a cross section.
    /// </summary>
    public class SoilProfile1D
    {
        public SoilProfile1D()
        {
            Layers = new List<SoilLayer1D>();
        }

        public List<SoilLayer1D> Layers { get; private set; }

        public double BottomLevel { get; set; }

        /// <summary>
        /// The upper layer of the lowest group of adjoining aquifer layers; null without an aquifer.
        /// </summary>
        public SoilLayer1D BottomAquiferLayer
        {
            get
            {
                var layers = Layers.OrderBy(l => l).ToList();
                int bottomAquifer = FindUpperLayerOfAquiferGroup(layers, layers.Count - 1);
                return bottomAquifer < 0 ? null : layers[bottomAquifer];
            }
        }

        /// <summary>
        /// The upper layer of the nearest aquifer group above the bottom aquifer group, with a
        /// non-aquifer layer between them; null when there is none.
        /// </summary>
        public SoilLayer1D InBetweenAquiferLayer
        {
            get
            {
                var layers = Layers.OrderBy(l => l).ToList();
                int bottomAquifer = FindUpperLayerOfAquiferGroup(layers, layers.Count - 1);
                int inBetweenAquifer = bottomAquifer < 1 ? -1 : FindUpperLayerOfAquiferGroup(layers, bottomAquifer - 1);
                return inBetweenAquifer < 0 ? null : layers[inBetweenAquifer];
            }
        }

        /// <summary>
        /// Going up from index in the top-first layers, the index of the upper layer of the first
        /// aquifer group met, or -1.
        /// </summary>
        private static int FindUpperLayerOfAquiferGroup(List<SoilLayer1D> layers, int index)
        {
            while (index >= 0 && !layers[index].IsAquifer)
            {
                index--;
            }
            while (index > 0 && layers[index - 1].IsAquifer)
            {
                index--;
            }
            return index;
        }
    }
}
