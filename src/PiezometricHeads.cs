/*
 * Holds seven heads and leakage lengths of a location, each starting as NaN for not entered. Every
 * setter wraps the field assignment between DataEventPublisher.BeforeChange and AfterChange and
 * passes the property's name as a literal. Handlers of the first notice still read the old value,
 * and handlers of the second read the new one. A setter publishes both notices even when the value
 * is unchanged or NaN.
 */
using Quarovan.Standard.EventPublisher;

namespace Quarovan.Geotechnics.WaternetCreator
{
    /// <summary>
    /// The heads and leakage lengths of a location; NaN until entered.
    /// </summary>
    public class PiezometricHeads
    {
        /// <summary>
        /// NaN marks a value not entered, and the getters return it as it is, so readers must test
        /// double.IsNaN before using a value.
        /// </summary>
        private double headPl1 = double.NaN;
        private double headPl2 = double.NaN;
        private double headInPlLine2Inwards = double.NaN;
        private double leakageLengthOutwardsPl3 = double.NaN;
        private double leakageLengthInwardsPl3 = double.NaN;
        private double leakageLengthOutwardsPl4 = double.NaN;
        private double leakageLengthInwardsPl4 = double.NaN;

        public double HeadPl1
        {
            get
            {
                return headPl1;
            }
            set
            {
                // The name literal must match the property's name, since handlers get it through
                // PublishEventArgs; if a BeforeChange handler throws, the field keeps its old
                // value and no AfterChange follows.
                DataEventPublisher.BeforeChange(this, "HeadPl1");
                headPl1 = value;
                // AfterChange runs after the store, so its handlers and any linked listeners see
                // the new value.
                DataEventPublisher.AfterChange(this, "HeadPl1");
            }
        }

        public double HeadPl2
        {
            get
            {
                return headPl2;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "HeadPl2");
                headPl2 = value;
                DataEventPublisher.AfterChange(this, "HeadPl2");
            }
        }

        public double HeadInPlLine2Inwards
        {
            get
            {
                return headInPlLine2Inwards;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "HeadInPlLine2Inwards");
                headInPlLine2Inwards = value;
                DataEventPublisher.AfterChange(this, "HeadInPlLine2Inwards");
            }
        }

        public double LeakageLengthOutwardsPl3
        {
            get
            {
                return leakageLengthOutwardsPl3;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "LeakageLengthOutwardsPl3");
                // The value is stored without a range check, so a zero or negative leakage length
                // is kept as given.
                leakageLengthOutwardsPl3 = value;
                DataEventPublisher.AfterChange(this, "LeakageLengthOutwardsPl3");
            }
        }

        public double LeakageLengthInwardsPl3
        {
            get
            {
                return leakageLengthInwardsPl3;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "LeakageLengthInwardsPl3");
                leakageLengthInwardsPl3 = value;
                DataEventPublisher.AfterChange(this, "LeakageLengthInwardsPl3");
            }
        }

        public double LeakageLengthOutwardsPl4
        {
            get
            {
                return leakageLengthOutwardsPl4;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "LeakageLengthOutwardsPl4");
                leakageLengthOutwardsPl4 = value;
                DataEventPublisher.AfterChange(this, "LeakageLengthOutwardsPl4");
            }
        }

        public double LeakageLengthInwardsPl4
        {
            get
            {
                return leakageLengthInwardsPl4;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "LeakageLengthInwardsPl4");
                leakageLengthInwardsPl4 = value;
                DataEventPublisher.AfterChange(this, "LeakageLengthInwardsPl4");
            }
        }
    }
}
