/*
 * Keeps the input for one dike cross-section from which phreatic and head lines or a waternet are
 * built: water levels, line offsets, drainage position, soil profiles, a surface line and a shared
 * PiezometricHeads object. Almost every setter wraps its assignment in
 * DataEventPublisher.BeforeChange and AfterChange. Several properties have no field of their own
 * and read and write through to the PiezometricHeads object, whose AfterChange events the instance
 * republishes as its own until Dispose detaches it. IsEnabled, IsVisible and GetDomain decide
 * which inputs apply from the dike soil scenario, the line creation method and the creation mode.
 * Validate checks inputs only in CreateWaternet mode and runs its geometry-dependent checks only
 * after the basic checks report no error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Quarovan.Geometry;
using Quarovan.Standard;
using Quarovan.Standard.Attributes;
using Quarovan.Standard.EventPublisher;
using Quarovan.Standard.EventPublisher.Enum;
using Quarovan.Standard.Extensions;
using Quarovan.Standard.Language;
using Quarovan.Standard.Units;
using Quarovan.Standard.Validation;
using Quarovan.Geographic;
using Quarovan.Geotechnics.Soils;
using Quarovan.Geotechnics.SurfaceLines;



namespace Quarovan.Geotechnics.WaternetCreator
{
    /// <summary>
    /// Numeric inputs use double.NaN to mean "not entered"; the validation methods test for it with
    /// double.IsNaN rather than for zero.
    /// </summary>
    [XmlOldName("Quarovan.Stability.RingtoetsLocation")]
    public class Location : IGeographicPoint, IVisibleEnabled, IDisposable, IDomain
    {
        #region Fields

        private bool adjustPl3And4ForUplift = true;
        /// <summary>
        /// Both heads start as NaN and are overwritten with the river level whenever
        /// WaterLevelRiver is set.
        /// </summary>
        private double headInPLLine3 = double.NaN;
        private double headInPLLine4 = double.NaN;
        private DikeSoilScenario dikeSoilScenario;
        private bool drainageConstructionPresent;
        private bool inwards = true;
        private double minimumLevelPhreaticLineAtDikeTopPolder = double.NaN;
        private double minimumLevelPhreaticLineAtDikeTopRiver = double.NaN;
        /// <summary>
        /// Only stored and published through NWOPhreaticAdaption; nothing else in this class reads
        /// it.
        /// </summary>
        private PhreaticAdaptionType nwoPhreaticAdaption;
        private double penetrationLength = double.NaN;
        /// <summary>
        /// Created with the instance so the constructor can register it as an event sender;
        /// replaced only through the PiezometricHeads setter, which moves that registration.
        /// </summary>
        private PiezometricHeads piezometricHeads = new PiezometricHeads();
        private PlLineCreationMethod plLineCreationMethod = PlLineCreationMethod.RingtoetsWti2017;
        /// <summary>
        /// Default offsets in length units; IsVisible hides the polder-side ones while
        /// RingtoetsWti2017 is combined with useDefaultOffsets.
        /// </summary>
        private double plLineOffsetBelowDikeToeAtPolder = 0.1;
        private double plLineOffsetBelowDikeTopAtPolder = 1.5;
        private double plLineOffsetBelowDikeTopAtRiver = 0.5;
        private double plLineOffsetBelowPointBRingtoetsWti2017 = 0.5;
        private double plLineOffsetBelowShoulderBaseInside = 0.1;
        private double slopeDampingPiezometricHeightPolderSide = double.NaN;
        private SurfaceLine2 surfaceline;
        private bool useDefaultOffsets = true;
        private double waterLevelRiver = double.NaN;
        private double waterLevelRiverAverage = double.NaN;
        private double waterLevelRiverLow = double.NaN;
        /// <summary>
        /// The default mode hides every property except WaternetCreationMode in IsVisible, and
        /// Validate and ValidateSoilProfile return no results in it.
        /// </summary>
        private WaternetCreationMode waternetCreationMode = WaternetCreationMode.FillInWaternetValues;
        private double xCoordMiddleDrainageConstruction = double.NaN;
        private double zCoordMiddleDrainageConstruction = double.NaN;
        
        #endregion

        /// <summary>
        /// Field initializers run before this body, so piezometricHeads is already a real object
        /// when it is registered below. OnAfterChange is reached through the type name, so it is a
        /// static event: the publisher keeps a delegate to this instance, and the Location keeps
        /// receiving and relaying events until Dispose unsubscribes it.
        /// </summary>
        public Location()
        {
            DataEventPublisher.OnAfterChange += DataEventPublisher_OnAfterChange;
            // Registers this Location as a listener for AfterChange events sent by its own
            // PiezometricHeads; the handler at the end of the class turns those into AfterChange
            // events for this Location.
            DataEventPublisher.AddListenerForSenders(EventType.AfterChange, this, piezometricHeads);
        }

        #region Properties

     
        [Browsable(false)]
        [ValidateAttribute]
        public virtual SoilProfile2D SoilProfile2D { get; set; }

        /// <summary>
        /// Plain auto-property without change events; ValidateSoilProfile overwrites it with the
        /// vertical cut of SoilProfile2D at the river-side dike toe whenever both exist.
        /// </summary>
        [Browsable(false)]
        [ValidateAttribute]
        public virtual SoilProfile1D SoilProfile1D { get; set; }

        /// <summary>
        /// Null is allowed; in CreateWaternet mode Validate reports it, and any line with fewer
        /// than two geometry points, as SurfaceLineNotPresent. IsEnabled, ValidateSoilProfile and
        /// ValidateAquifers read characteristic points from it.
        /// </summary>
        [Browsable(false)]
        [ValidateAttribute]
        public virtual SurfaceLine2 Surfaceline
        {
            get
            {
                return surfaceline;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "Surfaceline");
                surfaceline = value;
                DataEventPublisher.AfterChange(this, "Surfaceline");
            }
        }

        [Browsable(false)]
        [Label("NWO phreatic adaption")]
        public PhreaticAdaptionType NWOPhreaticAdaption
        {
            get
            {
                return nwoPhreaticAdaption;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "NWOPhreaticAdaption");
                nwoPhreaticAdaption = value;
                DataEventPublisher.AfterChange(this, "NWOPhreaticAdaption");
            }
        }

        /// <summary>
        /// Unlike most properties here, setting this publishes no change event.
        /// </summary>
        [Browsable(false)]
        public virtual PhreaticLine LocalXzpl1Line { get; set; }
        
        #region ValidateSoilProfile

        /// <summary>
        /// Checks that no more than one in-between aquifer lies above the bottom aquifer of the 1D
        /// profile. A missing surface line, profile or bottom aquifer gives an empty result, not an
        /// error.
        /// </summary>
        [ValidateAttribute]
        public ValidationResult[] ValidateSoilProfile()
        {
            var validations = new List<ValidationResult>();

            if (waternetCreationMode == WaternetCreationMode.CreateWaternet && Surfaceline != null)
            {
                // Side effect: when a 2D profile exists and the river-side dike toe is defined,
                // SoilProfile1D is replaced by the 2D profile's cut at the toe's X. The count
                // below and every later reader of SoilProfile1D then see that cut instead of a
                // directly set 1D profile.
                if (SoilProfile2D != null && Surfaceline.IsDefined(CharacteristicPointType.DikeToeAtRiver))
                {
                    var x = Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtRiver).X;
                    SoilProfile1D = SoilProfile2D.GetSoilProfile1D(x);
                }

                if (SoilProfile1D == null)
                {
                    return validations.ToArray();
                }

                SoilLayer1D bottomAquiferLayer = SoilProfile1D.BottomAquiferLayer;
                if (bottomAquiferLayer == null)
                {
                    // SoilProfile1D contains no aquifer.
                    return validations.ToArray();
                }

                // Verify that at most one in-between aquifer layer lies above the bottom aquifer layer.
                var layers = SoilProfile1D.Layers.OrderBy(l => l.TopLevel).ToList();
                // Walking the layers upward by top level, each step from a non-aquifer layer into
                // an aquifer above the bottom aquifer's top counts once. Example with tops -10
                // (bottom aquifer), -5 clay, -3 sand, -1 clay, 0 sand: the sand at -3 and the sand
                // at 0 each follow clay, giving 2. Stacked aquifer layers with no clay between
                // them count once, because the lower one is itself an aquifer.
                int inbetweenAquiferCount = 0;
                for (int i = 1; i < layers.Count; i++)
                {
                    if (layers[i].TopLevel > bottomAquiferLayer.TopLevel && layers[i].IsAquifer && !layers[i - 1].IsAquifer)
                    {
                        inbetweenAquiferCount++;
                    }
                }

                // Zero or one transition passes; two or more give a single error, however many
                // there are.
                if (inbetweenAquiferCount > 1)
                {
                    validations.Add(BuildErrorValidationResultForThis("MoreThanOneInBetweenAquiferPresent"));
                }
            }

            return validations.ToArray();
        }

        #endregion

        #region ValidateSurfaceline

        /// <summary>
        /// Both helpers look up the message key among the translations for Location and attach this
        /// instance as the result's subject; only the severity differs.
        /// </summary>
        private ValidationResult BuildWarningValidationResultForThis( string message )
        {
            string kernWarningMessage = LocalizationManager.GetTranslatedText( typeof(Location), message );
            return new ValidationResult( ValidationResultType.Warning, kernWarningMessage, this );
        }

        private ValidationResult BuildErrorValidationResultForThis( string message )
        {
            string kernErrorMessage = LocalizationManager.GetTranslatedText( typeof(Location), message );
            return new ValidationResult( ValidationResultType.Error, kernErrorMessage, this );
        }

        #endregion

        /// <summary>
        /// GetDomain limits the choices offered here, and the PlLineCreationMethod setter can
        /// change the backing field directly without calling this setter.
        /// </summary>
        [XmlOldName("Auto")]
        [PropertyOrder(10, 1)]
        public WaternetCreationMode WaternetCreationMode
        {
            get
            {
                return waternetCreationMode;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "WaternetCreationMode");
                waternetCreationMode = value;
                DataEventPublisher.AfterChange(this, "WaternetCreationMode");
            }
        }

        /// <summary>
        /// Setting NoSand or ClayDikeOnSand also clears DrainageConstructionPresent through its
        /// property, so that change publishes its own events nested inside this setter's
        /// BeforeChange/AfterChange pair.
        /// </summary>
        [FormatAttribute("F2")]
        [PropertyOrder(10, 2)]
        public DikeSoilScenario DikeSoilScenario
        {
            get
            {
                return dikeSoilScenario;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "DikeSoilScenario");
                dikeSoilScenario = value;

                if (dikeSoilScenario == DikeSoilScenario.NoSand ||
                    dikeSoilScenario == DikeSoilScenario.ClayDikeOnSand)
                {
                    DrainageConstructionPresent = false;
                }
                DataEventPublisher.AfterChange(this, "DikeSoilScenario");
            }   
        }

        /// <summary>
        /// Changing the method can also change the creation mode, after this property's AfterChange
        /// has already gone out.
        /// </summary>
        [PropertyOrder(10, 3)]
        [FormatAttribute("F2")]
        public PlLineCreationMethod PlLineCreationMethod
        {
            get
            {
                return plLineCreationMethod;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "PlLineCreationMethod");
                plLineCreationMethod = value;
                DataEventPublisher.AfterChange(this, "PlLineCreationMethod");

                // CreatePhreaticAndHeadLinesOnly is offered by GetDomain only together with
                // RingtoetsWti2017, so choosing another method moves the mode to CreateWaternet.
                // The field is written directly, so no change event is published for
                // WaternetCreationMode.
                if (waternetCreationMode == WaternetCreationMode.CreatePhreaticAndHeadLinesOnly &&
                    plLineCreationMethod != PlLineCreationMethod.RingtoetsWti2017)
                {
                    waternetCreationMode = WaternetCreationMode.CreateWaternet;
                }
            }
        }

        /// <summary>
        /// Besides the river level, the setter resets both PL3 and PL4 heads. Validate compares
        /// this level with DikeTopAtRiver, and the corrected PL2 heads use it as a cap when no
        /// average level is set.
        /// </summary>
        [FormatAttribute("F2")]
        [PropertyOrder(20, 10)]
        [Unit(UnitType.Level)]
        [ClearableAttribute]
        public double WaterLevelRiver
        {
            get
            {
                return waterLevelRiver;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, l => l.WaterLevelRiver);

                //Setting default values for HeadInPLLine4 and HeadInPLLine3.
                headInPLLine4 = value;
                headInPLLine3 = value;

                // All three fields change inside one BeforeChange/AfterChange pair named
                // WaterLevelRiver. No events named HeadInPLLine3 or HeadInPLLine4 are sent, and
                // any head entered earlier in those properties is lost.
                waterLevelRiver = value;
                DataEventPublisher.AfterChange(this, l => l.WaterLevelRiver);
            }
        }

        /// <summary>
        /// When not NaN this is the first cap the corrected PL2 heads apply. Validate reports an
        /// error when it exceeds WaterLevelRiver; a NaN on either side makes the comparison false,
        /// so nothing is reported.
        /// </summary>
        [ClearableAttribute]
        [PropertyOrder(20, 11)]
        [Unit(UnitType.Level)]
        [FormatAttribute("F2")]
        public double WaterLevelRiverAverage
        {
            get
            {
                return waterLevelRiverAverage;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "WaterLevelRiverAverage");
                waterLevelRiverAverage = value;
                DataEventPublisher.AfterChange(this, "WaterLevelRiverAverage");
            }
        }

        /// <summary>
        /// Shown only for outward locations (Inwards false). Validate requires it only when the
        /// location is not inwards and the method is not RingtoetsWti2017.
        /// </summary>
        [PropertyOrder(20, 12)]
        [FormatAttribute("F2")]
        [ClearableAttribute]
        [Unit(UnitType.Level)]
        public double WaterLevelRiverLow
        {
            get
            {
                return waterLevelRiverLow;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "WaterLevelRiverLow");
                waterLevelRiverLow = value;
                DataEventPublisher.AfterChange(this, "WaterLevelRiverLow");
            }
        }

        /// <summary>
        /// Has no field of its own: it reads and writes HeadPl1 of the shared PiezometricHeads,
        /// which is why it is XmlIgnore. Validate requires it to be non-NaN and not above
        /// DikeTopAtPolder, and, under RingtoetsWti2017, not above SurfaceLevelInside.
        /// </summary>
        [FormatAttribute("F2")]
        [XmlIgnore]
        [NotClear]
        [PropertyOrder(20, 13)]
        [Unit(UnitType.Level)]
        [ClearableAttribute]
        public double WaterLevelPolder 
        { 
            get 
            {
                return piezometricHeads.HeadPl1; 
            } 
            set 
            {
                DataEventPublisher.BeforeChange( this, "WaterLevelPolder" );
                piezometricHeads.HeadPl1 = value;
                DataEventPublisher.AfterChange( this, "WaterLevelPolder" );
            } 
        }

        

        [PropertyOrder(20, 14)]
        public bool DrainageConstructionPresent
        {
            get
            {
                return drainageConstructionPresent;
            }
            set
            {

                // The same scenario rule as in the DikeSoilScenario setter: under NoSand or
                // ClayDikeOnSand any assignment stores false, so setting true then has no effect.
                // IsEnabled disables the property in those scenarios.
                bool newDrainValue = (dikeSoilScenario == DikeSoilScenario.NoSand ||
                                       dikeSoilScenario == DikeSoilScenario.ClayDikeOnSand) ? false : value;

                // The field is passed as an out argument, so SetAndNotify2 assigns
                // drainageConstructionPresent itself; the lambda names the property for the change
                // notification.
                this.SetAndNotify2( out drainageConstructionPresent, 
                  newDrainValue,
                  l => l.DrainageConstructionPresent );                
            }
        }

        /// <summary>
        /// NaN until entered and visible only while drainageConstructionPresent is true. When
        /// drainage is needed, Validate requires it between the X of DikeTopAtPolder and the X of
        /// DikeToeAtPolder.
        /// </summary>
        [FormatAttribute("F3")]
        [PropertyOrder(20, 15)]
        [Unit(UnitType.Length)]
        public double XCoordMiddleDrainageConstruction
        {
            get
            {
                return xCoordMiddleDrainageConstruction;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "XCoordMiddleDrainageConstruction");
                xCoordMiddleDrainageConstruction = value;
                DataEventPublisher.AfterChange(this, "XCoordMiddleDrainageConstruction");
            }
        }

        /// <summary>
        /// When drainage is needed, Validate requires it to be at or below the surface line's Z at
        /// XCoordMiddleDrainageConstruction and at or above WaterLevelPolder.
        /// </summary>
        [FormatAttribute("F3")]
        [PropertyOrder(20, 16)]
        [Unit(UnitType.Level)]
        public double ZCoordMiddleDrainageConstruction
        {
            get
            {
                return zCoordMiddleDrainageConstruction;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "ZCoordMiddleDrainageConstruction");
                zCoordMiddleDrainageConstruction = value;
                DataEventPublisher.AfterChange(this, "ZCoordMiddleDrainageConstruction");
            }
        }

        /// <summary>
        /// Both minimum levels must be non-NaN under RingtoetsWti2017, and IsVisible hides them for
        /// every other method.
        /// </summary>
        [Unit(UnitType.Level)]
        [FormatAttribute("F3")]
        [ClearableAttribute]
        [PropertyOrder(20, 17)]
        public double MinimumLevelPhreaticLineAtDikeTopRiver
        {
            get
            {
                return minimumLevelPhreaticLineAtDikeTopRiver;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "MinimumLevelPhreaticLineAtDikeTopRiver");
                minimumLevelPhreaticLineAtDikeTopRiver = value;
                DataEventPublisher.AfterChange(this, "MinimumLevelPhreaticLineAtDikeTopRiver");
            }
        }

        [PropertyOrder(20, 18)]
        [Unit(UnitType.Level)]
        [FormatAttribute("F3")]
        [ClearableAttribute]
        public double MinimumLevelPhreaticLineAtDikeTopPolder
        {
            get
            {
                return minimumLevelPhreaticLineAtDikeTopPolder;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "MinimumLevelPhreaticLineAtDikeTopPolder");
                minimumLevelPhreaticLineAtDikeTopPolder = value;
                DataEventPublisher.AfterChange(this, "MinimumLevelPhreaticLineAtDikeTopPolder");
            }
        }

        /// <summary>
        /// Under RingtoetsWti2017, true hides the point-B offset and the three polder-side offsets
        /// in IsVisible. The stored offset values stay unchanged either way.
        /// </summary>
        [PropertyOrder(20, 19)]
        public bool UseDefaultOffsets
        {
            get
            {
                return useDefaultOffsets;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "UseDefaultOffsets");
                useDefaultOffsets = value;
                DataEventPublisher.AfterChange(this, "UseDefaultOffsets");
            }
        }

        /// <summary>
        /// Shown only for methods other than RingtoetsWti2017.
        /// </summary>
        [PropertyOrder(20, 30)]
        [FormatAttribute("F2")]
        [Unit(UnitType.Length)]
        public double PlLineOffsetBelowDikeTopAtRiver
        {
            get
            {
                return plLineOffsetBelowDikeTopAtRiver;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "PlLineOffsetBelowDikeTopAtRiver");
                plLineOffsetBelowDikeTopAtRiver = value;
                DataEventPublisher.AfterChange(this, "PlLineOffsetBelowDikeTopAtRiver");
            }
        }

        /// <summary>
        /// Shown only under RingtoetsWti2017 while UseDefaultOffsets is false.
        /// </summary>
        [FormatAttribute("F2")]
        [PropertyOrder(20, 31)]
        [Unit(UnitType.Length)]
        public double PlLineOffsetBelowPointBRingtoetsWti2017
        {
            get
            {
                return plLineOffsetBelowPointBRingtoetsWti2017;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "PlLineOffsetBelowPointBRingtoetsWti2017");
                plLineOffsetBelowPointBRingtoetsWti2017 = value;
                DataEventPublisher.AfterChange(this, "PlLineOffsetBelowPointBRingtoetsWti2017");
            }
        }

        /// <summary>
        /// This offset and the two below it are hidden only when the method is RingtoetsWti2017 and
        /// UseDefaultOffsets is true.
        /// </summary>
        [PropertyOrder(20, 32)]
        [Unit(UnitType.Length)]
        [FormatAttribute("F2")]
        public double PlLineOffsetBelowDikeTopAtPolder
        {
            get
            {
                return plLineOffsetBelowDikeTopAtPolder;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "PlLineOffsetBelowDikeTopAtPolder");
                plLineOffsetBelowDikeTopAtPolder = value;
                DataEventPublisher.AfterChange(this, "PlLineOffsetBelowDikeTopAtPolder");
            }
        }

        [PropertyOrder(20, 33)]
        [Unit(UnitType.Length)]
        [FormatAttribute("F2")]
        public double PlLineOffsetBelowShoulderBaseInside
        {
            get
            {
                return plLineOffsetBelowShoulderBaseInside;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "PlLineOffsetBelowShoulderBaseInside");
                plLineOffsetBelowShoulderBaseInside = value;
                DataEventPublisher.AfterChange(this, "PlLineOffsetBelowShoulderBaseInside");
            }
        }

        [FormatAttribute("F2")]
        [Unit(UnitType.Length)]
        [PropertyOrder(20, 34)]
        public double PlLineOffsetBelowDikeToeAtPolder
        {
            get
            {
                return plLineOffsetBelowDikeToeAtPolder;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "PlLineOffsetBelowDikeToeAtPolder");
                plLineOffsetBelowDikeToeAtPolder = value;
                DataEventPublisher.AfterChange(this, "PlLineOffsetBelowDikeToeAtPolder");
            }
        }

        /// <summary>
        /// ReadOnly(true) makes property grids show it read-only, but the setter still works from
        /// code, and the WaterLevelRiver setter overwrites it. Visible only for methods other than
        /// RingtoetsWti2017.
        /// </summary>
        [ClearableAttribute]
        [ReadOnly(true)]
        [PropertyOrder(30, 1)]
        [Unit(UnitType.Level)]
        [FormatAttribute("F2")]
        public double HeadInPLLine3
        {
            get
            {
                return headInPLLine3;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "HeadInPLLine3");
                headInPLLine3 = value;
                DataEventPublisher.AfterChange(this, "HeadInPLLine3");
            }
        }

        /// <summary>
        /// Besides the visibility rule it shares with HeadInPLLine3, IsEnabled also disables it
        /// through the scenario and in-between-aquifer test applied to the PL4 leakage lengths.
        /// </summary>
        [Unit(UnitType.Level)]
        [PropertyOrder(30, 2)]
        [FormatAttribute("F2")]
        [ReadOnly(true)]
        public double HeadInPLLine4
        {
            get
            {
                return headInPLLine4;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "HeadInPLLine4");
                headInPLLine4 = value;
                DataEventPublisher.AfterChange(this, "HeadInPLLine4");
            }
        }

        /// <summary>
        /// Defaults to true; only stored and published here.
        /// </summary>
        [FormatAttribute("F2")]
        [PropertyOrder(30, 10)]
        public bool AdjustPl3And4ForUplift
        {
            get
            {
                return adjustPl3And4ForUplift;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "AdjustPl3And4ForUplift");
                adjustPl3And4ForUplift = value;
                DataEventPublisher.AfterChange(this, "AdjustPl3And4ForUplift");
            }
        }

        /// <summary>
        /// This property and the three leakage-length properties below are views onto
        /// PiezometricHeads, hence XmlIgnore. Validate requires both PL3 values to be non-NaN but
        /// does not check the PL4 values.
        /// </summary>
        [PropertyOrder(40, 50)]
        [FormatAttribute("F2")]
        [ClearableAttribute]
        [Unit(UnitType.Length)]
        [XmlIgnore]
        public double LeakageLengthOutwardsPl3 
        { 
            get 
            {
                return piezometricHeads.LeakageLengthOutwardsPl3;
            } 
            set 
            {
                DataEventPublisher.BeforeChange( this, "LeakageLengthOutwardsPl3" );
                piezometricHeads.LeakageLengthOutwardsPl3 = value;
                DataEventPublisher.AfterChange( this, "LeakageLengthOutwardsPl3" );
            } 
        }

        [XmlIgnore]
        [PropertyOrder(40, 51)]
        [FormatAttribute("F2")]
        [ClearableAttribute]
        [Unit(UnitType.Length)]
        public double LeakageLengthInwardsPl3 
        { 
            get 
            {
                return piezometricHeads.LeakageLengthInwardsPl3;
            } 
            set 
            {
                DataEventPublisher.BeforeChange( this, "LeakageLengthInwardsPl3" );
                piezometricHeads.LeakageLengthInwardsPl3 = value;
                DataEventPublisher.AfterChange( this, "LeakageLengthInwardsPl3" );
            } 
        }

        /// <summary>
        /// IsEnabled disables both PL4 leakage lengths for SandDikeOnSand and ClayDikeOnSand.
        /// </summary>
        [FormatAttribute("F2")]
        [PropertyOrder(40, 52)]
        [ClearableAttribute]
        [XmlIgnore]
        [Unit(UnitType.Length)]
        public double LeakageLengthOutwardsPl4
        {
            get
            {
                return piezometricHeads.LeakageLengthOutwardsPl4;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "LeakageLengthOutwardsPl4");
                piezometricHeads.LeakageLengthOutwardsPl4 = value;
                DataEventPublisher.AfterChange(this, "LeakageLengthOutwardsPl4");
            }
        }

        [PropertyOrder(40, 53)]
        [Unit(UnitType.Length)]
        [FormatAttribute("F2")]
        [XmlIgnore]
        [ClearableAttribute]
        public double LeakageLengthInwardsPl4
        {
            get
            {
                return piezometricHeads.LeakageLengthInwardsPl4;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "LeakageLengthInwardsPl4");
                piezometricHeads.LeakageLengthInwardsPl4 = value;
                DataEventPublisher.AfterChange(this, "LeakageLengthInwardsPl4");
            }
        }

        /// <summary>
        /// Hidden from property grids; only stored and published here.
        /// </summary>
        [Unit(UnitType.Unit)]
        [FormatAttribute("F2")]
        [Browsable(false)]
        [PropertyOrder(40, 70)]
        public double SlopeDampingPiezometricHeightPolderSide
        {
            get
            {
                return slopeDampingPiezometricHeightPolderSide;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "SlopeDampingPiezometricHeightPolderSide");
                slopeDampingPiezometricHeightPolderSide = value;
                DataEventPublisher.AfterChange(this, "SlopeDampingPiezometricHeightPolderSide");
            }
        }

      

        /// <summary>
        /// Reads and writes HeadPl2 of PiezometricHeads. Validate requires it and the inward head
        /// to be non-NaN, and uses both for the SlopeOfHead2TooSteep check.
        /// </summary>
        [PropertyOrder(50, 1)]
        [ClearableAttribute]
        [Unit(UnitType.Level)]
        [FormatAttribute("F2")]
        [XmlIgnore]
        [ValidateAttribute]
        public double HeadInPLLine2Outwards 
        { 
            get 
            {
                return piezometricHeads.HeadPl2;
            } 
            set 
            {
                DataEventPublisher.BeforeChange( this, "HeadInPLLine2Outwards" );
                piezometricHeads.HeadPl2 = value;
                DataEventPublisher.AfterChange( this, "HeadInPLLine2Outwards" );
            } 
        }
        
        /// <summary>
        /// The outward PL2 head capped at the river. The average level is used when set, otherwise
        /// WaterLevelRiver, otherwise the head itself.
        /// </summary>
        [XmlIgnore]
        [Unit(UnitType.Level)]
        [Browsable(false)]
        [FormatAttribute("F2")]
        public double CorrectedHeadInPLLine2Outwards
        {
            get
            {
                // Example: average 3.0 and head 3.5 give 3.0; average NaN, river 4.0 and head 3.5
                // give 3.5.
                if (!double.IsNaN(waterLevelRiverAverage))
                {
                    return Math.Min(waterLevelRiverAverage, HeadInPLLine2Outwards);
                }
                if (!double.IsNaN(waterLevelRiver))
                {
                    return Math.Min(waterLevelRiver, HeadInPLLine2Outwards);
                }

                return HeadInPLLine2Outwards;
            }
        }


        /// <summary>
        /// Inward counterpart of HeadInPLLine2Outwards, kept in HeadInPlLine2Inwards of
        /// PiezometricHeads.
        /// </summary>
        [FormatAttribute("F2")]
        [ValidateAttribute]
        [Unit(UnitType.Level)]
        [ClearableAttribute]
        [XmlIgnore]
        [PropertyOrder(50, 2)]
        public double HeadInPLLine2Inwards 
        { 
            get 
            {
                return piezometricHeads.HeadInPlLine2Inwards;
            } 
            set 
            {
                DataEventPublisher.BeforeChange( this, "HeadInPLLine2Inwards" );
                piezometricHeads.HeadInPlLine2Inwards = value;
                DataEventPublisher.AfterChange( this, "HeadInPLLine2Inwards" );
            } 
        }

        /// <summary>
        /// Applies the same capping order as CorrectedHeadInPLLine2Outwards to the inward head:
        /// average level first, then WaterLevelRiver.
        /// </summary>
        [Browsable(false)]
        [FormatAttribute("F2")]
        [XmlIgnore]
        [Unit(UnitType.Level)]
        public double CorrectedHeadInPLLine2Inwards
        {
            get
            {
                if (!double.IsNaN(waterLevelRiverAverage))
                {
                    return Math.Min(waterLevelRiverAverage, HeadInPLLine2Inwards);
                }
                if (!double.IsNaN(waterLevelRiver))
                {
                    return Math.Min(waterLevelRiver, HeadInPLLine2Inwards);
                }

                return HeadInPLLine2Inwards;
            }
        }

        /// <summary>
        /// NaN by default; Validate and the other checks in this class do not read it.
        /// </summary>
        [FormatAttribute("F3")]
        [ValidateAttribute]
        [Unit(UnitType.Length)]
        [MinimumAttribute(0.0, true, 1e-6)]
        [PropertyOrder(50, 10)]
        public double PenetrationLength
        {
            get
            {
                return penetrationLength;
            }
            set
            {
                DataEventPublisher.BeforeChange(this, "PenetrationLength");
                penetrationLength = value;
                DataEventPublisher.AfterChange(this, "PenetrationLength");
            }
        }

        /// <summary>
        /// Replacing the object moves the event registration so that only the current object's
        /// changes are relayed. Assigning the same reference does nothing, not even an event.
        /// </summary>
        [Browsable(false)]
        public PiezometricHeads PiezometricHeads 
        { 
            get 
            {
                return piezometricHeads;
            } 
            set 
            {
                if ( !ReferenceEquals( piezometricHeads, value ) )
                {
                    // Unregister before the swap, while the field still points at the old object;
                    // removing after the assignment would leave the old object registered.
                    DataEventPublisher.RemoveListenerForSenders( EventType.AfterChange, this, piezometricHeads );

                    DataEventPublisher.BeforeChange( this, "PiezometricHeads" );
                    piezometricHeads = value;
                    DataEventPublisher.AfterChange( this, "PiezometricHeads" );

                    // Register after AfterChange, so the new object's later changes reach the
                    // handler under this Location.
                    DataEventPublisher.AddListenerForSenders( EventType.AfterChange, this, piezometricHeads );
                }
            } 
        }

       
        /// <summary>
        /// Unlike most setters here, this one publishes no change events, even though IsVisible and
        /// Validate depend on the value.
        /// </summary>
        [Browsable(false)]
        public virtual bool Inwards
        {
            get
            {
                return inwards;
            }
            set
            {
                inwards = value;
            }
        }

        #endregion

        #region Implementation of IVisibleEnabled



        /// <summary>
        /// Returns whether a property can be edited; any property not named in the switch is
        /// enabled.
        /// </summary>
        public virtual bool IsEnabled(string property)
        {
            switch (property)
            {
                // Drainage can be edited only in scenarios where the drainage setters do not force
                // false.
                case "DrainageConstructionPresent":
                    return !(dikeSoilScenario == DikeSoilScenario.NoSand ||
                            dikeSoilScenario == DikeSoilScenario.ClayDikeOnSand);
                
                case "LeakageLengthOutwardsPl4":
                case "LeakageLengthInwardsPl4":
                case "HeadInPLLine4":
                    // PL4 inputs are disabled for SandDikeOnSand and ClayDikeOnSand before any
                    // geometry is consulted.
                    if (dikeSoilScenario == DikeSoilScenario.SandDikeOnSand || 
                       dikeSoilScenario == DikeSoilScenario.ClayDikeOnSand) return false;
                    // A null point is treated as the characteristic point being undefined.
                    var dikeTopAtPolderChar = Surfaceline != null
                        ? Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder)
                        : null;

                    // Disabled only when a 2D profile, a surface line and the polder-side dike top
                    // all exist and the vertical cut at that top's X has no in-between aquifer. If
                    // any of the three is missing, the inputs stay enabled.
                    return !(SoilProfile2D != null
                           && Surfaceline != null
                           && dikeTopAtPolderChar != null
                           && SoilProfile2D.GetSoilProfile1D(dikeTopAtPolderChar.X).InBetweenAquiferLayer == null);
                   

                // PL3 leakage lengths are disabled only for SandDikeOnSand.
                case "LeakageLengthInwardsPl3":
                case "LeakageLengthOutwardsPl3":
                    return !(dikeSoilScenario == DikeSoilScenario.SandDikeOnSand);                                  
            }
            return true;
        }

        /// <summary>
        /// Returns whether a property is shown. Creation mode is checked first, then the
        /// per-property rules; anything not caught by either is visible.
        /// </summary>
        public virtual bool IsVisible(string property)
        {
            // In FillInWaternetValues mode only the mode selector stays visible, whatever the
            // other rules say.
            if (WaternetCreationMode == WaternetCreationMode.FillInWaternetValues)
            {
                if (property == "WaternetCreationMode")
                {
                    return true;
                }
                return false;
            }

            switch (property)
            {
                case "WaterLevelRiverLow":
                    // The low river level applies only to outward locations.
                    return !Inwards;
                case "XCoordMiddleDrainageConstruction":
                case "ZCoordMiddleDrainageConstruction":
                    return drainageConstructionPresent;
                case "MinimumLevelPhreaticLineAtDikeTopRiver":
                case "MinimumLevelPhreaticLineAtDikeTopPolder":
                    if (plLineCreationMethod != PlLineCreationMethod.RingtoetsWti2017)
                    {
                        return false;
                    }
                    // Under RingtoetsWti2017 the break leaves the switch and the property falls
                    // through to the default of visible.
                    break;
                // Shown only for methods other than RingtoetsWti2017, the opposite of the two
                // minimum levels above.
                case "PlLineOffsetBelowDikeTopAtRiver":
                    return plLineCreationMethod != PlLineCreationMethod.RingtoetsWti2017;
                // The point-B offset is shown only under RingtoetsWti2017 when the user chose not
                // to use default offsets.
                case "PlLineOffsetBelowPointBRingtoetsWti2017":
                    if (plLineCreationMethod == PlLineCreationMethod.RingtoetsWti2017)
                    {
                        return !useDefaultOffsets;
                    }
                    return false;
                // Any other method, or RingtoetsWti2017 with custom offsets, reaches the break and
                // is visible.
                case "PlLineOffsetBelowDikeTopAtPolder":
                case "PlLineOffsetBelowDikeToeAtPolder":
                case "PlLineOffsetBelowShoulderBaseInside":
                    if (plLineCreationMethod == PlLineCreationMethod.RingtoetsWti2017 && useDefaultOffsets)
                    {
                        return false;
                    }
                    break;
                // Uses the property rather than the field; both return the same value.
                case "HeadInPLLine3":
                case "HeadInPLLine4":
                    return PlLineCreationMethod != PlLineCreationMethod.RingtoetsWti2017;
            }

            // Above, specific visibility rules were given. The default is that a property is
            // visible.
            return true;
        }
        #endregion

        #region Implementation of IValidatable



        /// <summary>
        /// Collects errors and warnings for CreateWaternet mode. Other modes give an empty array.
        /// Also see ValidateWaterLevelRiver and ValidateSoilProfile, which check the river level
        /// and the 1D aquifer layout separately.
        /// </summary>
        [ValidateAttribute]
        public ValidationResult[] Validate()
        {
            var validations = new List<ValidationResult>();

            if (waternetCreationMode == WaternetCreationMode.CreateWaternet)
            {
                // Without a usable surface line none of the later checks can read points, so it
                // returns at once with this single error.
                if (Surfaceline == null || Surfaceline.Geometry.Count < 2)
                {
                    validations.Add(BuildErrorValidationResultForThis("SurfaceLineNotPresent"));
                    return validations.ToArray();
                }

                // Each missing required characteristic point is its own error, so one call can
                // report several.
                if (!Surfaceline.IsDefined(CharacteristicPointType.SurfaceLevelOutside))
                {
                    validations.Add(BuildErrorValidationResultForThis("SurfaceLevelOutsideNotPresent"));
                }
                if (!Surfaceline.IsDefined(CharacteristicPointType.SurfaceLevelInside))
                {
                    validations.Add(BuildErrorValidationResultForThis("SurfaceLevelInsideNotPresent"));
                }
                if (!Surfaceline.IsDefined(CharacteristicPointType.DikeToeAtPolder))
                {
                    validations.Add(BuildErrorValidationResultForThis("DikeToeAtPolderNotPresent"));
                }
                if (!Surfaceline.IsDefined(CharacteristicPointType.DikeToeAtRiver))
                {
                    validations.Add(BuildErrorValidationResultForThis("DikeToeAtRiverNotPresent"));
                }
                if (!Surfaceline.IsDefined(CharacteristicPointType.DikeTopAtPolder))
                {
                    validations.Add(BuildErrorValidationResultForThis("DikeTopAtPolderNotPresent"));
                }
                if (!Surfaceline.IsDefined(CharacteristicPointType.DikeTopAtRiver))
                {
                    validations.Add(BuildErrorValidationResultForThis("DikeTopAtRiverNotPresent"));
                }
                // Incomplete ditch or traffic-load points only warn; warnings do not stop the
                // checks after the error gate below.
                if (!Surfaceline.IsDefined(CharacteristicPointType.DitchDikeSide) || !Surfaceline.IsDefined(CharacteristicPointType.DitchPolderSide))
                {
                    validations.Add(BuildWarningValidationResultForThis("DitchPointsNotComplete"));
                }
                if (!Surfaceline.IsDefined(CharacteristicPointType.TrafficLoadInside) || !Surfaceline.IsDefined(CharacteristicPointType.TrafficLoadOutside))
                {
                    validations.Add(BuildWarningValidationResultForThis("TrafficLoadNotPresent"));
                }

                // A NaN polder level makes this comparison false; the NaN itself is reported by
                // the WaterLevelPolderNotPresent check below.
                if (Surfaceline.IsDefined(CharacteristicPointType.DikeTopAtPolder) && WaterLevelPolder > Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder).Z)
                {
                    validations.Add(BuildErrorValidationResultForThis("WaterLevelPolderGreaterThanDikeTopAtPolder"));
                }

                // The polder level must also stay at or below SurfaceLevelInside, but only under
                // RingtoetsWti2017.
                if (Surfaceline.IsDefined(CharacteristicPointType.SurfaceLevelInside) &&
                    PlLineCreationMethod == PlLineCreationMethod.RingtoetsWti2017 && 
                    WaterLevelPolder > Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.SurfaceLevelInside).Z)
                {
                    validations.Add(BuildErrorValidationResultForThis("WaterLevelPolderGreaterThanSurfaceLevelInside"));
                }

                // A NaN river level passes this comparison; ValidateWaterLevelRiver reports a
                // missing river level.
                if (Surfaceline.IsDefined(CharacteristicPointType.DikeTopAtRiver) && WaterLevelRiver > Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtRiver).Z)
                {
                    validations.Add(BuildErrorValidationResultForThis("WaterLevelRiverGreaterThanDikeTopAtRiver"));
                }

                // Only the PL3 leakage lengths are required here.
                if (double.IsNaN(LeakageLengthInwardsPl3) || double.IsNaN(LeakageLengthOutwardsPl3))
                {
                    validations.Add(BuildErrorValidationResultForThis("LeakageLengthValuesNotPresent"));
                }

                if (double.IsNaN(HeadInPLLine2Outwards) || double.IsNaN(HeadInPLLine2Inwards))
                {
                    validations.Add(BuildErrorValidationResultForThis("HeadPLLine2ValuesNotPresent"));
                }

                if (double.IsNaN(WaterLevelPolder))
                {
                    validations.Add(BuildErrorValidationResultForThis("WaterLevelPolderNotPresent"));
                }

                // Matches IsVisible: the low level is shown only for outward locations and
                // required only outside RingtoetsWti2017.
                if (!Inwards && plLineCreationMethod != PlLineCreationMethod.RingtoetsWti2017 && double.IsNaN(WaterLevelRiverLow))
                {
                    validations.Add(BuildErrorValidationResultForThis("WaterLevelRiverLowNotPresent"));
                }

                // Matches IsVisible, which shows the minimum levels only under RingtoetsWti2017.
                if (PlLineCreationMethod == PlLineCreationMethod.RingtoetsWti2017)
                {
                    if (double.IsNaN(minimumLevelPhreaticLineAtDikeTopPolder) ||
                        double.IsNaN(minimumLevelPhreaticLineAtDikeTopRiver))
                    {
                        validations.Add(BuildErrorValidationResultForThis("MinimumLevelsPhreaticLineNotPresent"));
                    }
                }

                // An error ends validation here; warnings do not. The checks below read
                // characteristic points and values that the checks above have confirmed.
                if (validations.Any(v => v.MessageType == ValidationResultType.Error))
                {
                    return validations.ToArray();
                }

                // Read before the drainage checks; it is compared with the drainage Z only when
                // drainage is needed.
                double zDrainageConstruction = Surfaceline.Geometry.GetZAtX(XCoordMiddleDrainageConstruction);
                var dikeToeAtPolderX = Surfaceline.CharacteristicPoints.GetGeometryPoint( CharacteristicPointType.DikeToeAtPolder ).X;
                var dikeTopAtPolderX = Surfaceline.CharacteristicPoints.GetGeometryPoint( CharacteristicPointType.DikeTopAtPolder ).X;

                // Drainage checks apply only under RingtoetsWti2017, for SandDikeOnClay or
                // SandDikeOnSand, and only with DrainageConstructionPresent true.
                var drainageNeeded = PlLineCreationMethod == PlLineCreationMethod.RingtoetsWti2017 &&
                    ( DikeSoilScenario == DikeSoilScenario.SandDikeOnClay || DikeSoilScenario == DikeSoilScenario.SandDikeOnSand ) &&
                    DrainageConstructionPresent;

                if (drainageNeeded)
                {
                    if (double.IsNaN(XCoordMiddleDrainageConstruction) || double.IsNaN(ZCoordMiddleDrainageConstruction))
                    {
                        validations.Add(BuildErrorValidationResultForThis("CoordinatesDrainageConstructionNotPresent"));
                    }
                }

                // Example: DikeTopAtPolder at X 10 and DikeToeAtPolder at X 20 accept any X from
                // 10 to 20. An X of 25 or 5 is reported.
                if (drainageNeeded)
                {
                    if (XCoordMiddleDrainageConstruction > dikeToeAtPolderX ||
                        XCoordMiddleDrainageConstruction < dikeTopAtPolderX)
                    {
                        validations.Add(BuildErrorValidationResultForThis("DrainageConstructionMustBeSituatedBetweenDikeTopAndDikeToe"));
                    }
                }

                // The drainage point must not lie above the surface line at its X, nor below the
                // polder water level.
                if (drainageNeeded && ZCoordMiddleDrainageConstruction > zDrainageConstruction)
                {
                    validations.Add(BuildErrorValidationResultForThis("DrainageConstructionOutsideTheDike"));
                }
                if (drainageNeeded && ZCoordMiddleDrainageConstruction < WaterLevelPolder)
                {
                    validations.Add(BuildErrorValidationResultForThis("DrainageConstructionBelowWaterLevelPolder"));
                }

                // An average high water above the design river level is an error; a NaN in either
                // value makes the comparison false and nothing is reported.
                if (waterLevelRiverAverage > waterLevelRiver)
                {
                    validations.Add(BuildErrorValidationResultForThis("AverageHighWaterLevelMoreThanWaterLevelRiver"));
                }

                // The first and last points with a non-NaN X, in the geometry's point order, give
                // the cross-section's horizontal extent. LINQ First and Last with a predicate
                // throw InvalidOperationException when no point matches.
                double firstNonNaNXOfGeometry = Surfaceline.Geometry.Points.First(p => !double.IsNaN(p.X)).X;
                double lastNonNaNXOfGeometry = Surfaceline.Geometry.Points.Last(p => !double.IsNaN(p.X)).X;

                // Computed as first minus last; only its magnitude matters, because the ratio
                // below is taken as an absolute value.
                var distanceFromInsideToOutside = firstNonNaNXOfGeometry - lastNonNaNXOfGeometry;

                // Horizontal extent per metre of PL2 head difference must be at least 100.
                // Example: extent 50 and heads 2.0 inward, 1.5 outward give 50/0.5 = 100, which
                // passes. A 1.0 difference gives 50, an error. Equal heads divide by zero and give
                // infinity (or NaN for zero extent); neither is below 100, so nothing is reported.
                if (Math.Abs(distanceFromInsideToOutside / (HeadInPLLine2Inwards - HeadInPLLine2Outwards)) < 100)
                {
                    validations.Add(BuildErrorValidationResultForThis("SlopeOfHead2TooSteep"));
                }

                // The aquifer checks need a 2D profile; a 1D profile alone is checked by
                // ValidateSoilProfile.
                if (SoilProfile2D != null)
                {
                    validations.AddRange( ValidateAquifers() );
                }
            }

            return validations.ToArray();
        }

        #endregion

        #region validations

        /// <summary>
        /// Checks the 2D profile's aquifers and the layer found below the dike for two scenarios.
        /// It reads SoilProfile2D and Surfaceline without null checks, so both must be set before
        /// the call, as Validate ensures.
        /// </summary>
        public ValidationResult[] ValidateAquifers()
        {
            var validations = new List<ValidationResult>();
            bool atLeastOneAquifer = false;
            foreach (SoilLayer2D soilLayer2D in SoilProfile2D.Surfaces)
            {
                if (soilLayer2D.IsAquifer)
                {
                    atLeastOneAquifer = true;
                    // An aquifer must span the whole profile width within 0.0001. Example: left 0
                    // and right 100 accept a layer from 0.00005 to 99.99995; a layer ending at
                    // 99.9995 is reported. Each such layer gets its own error with that layer as
                    // subject.
                    if (soilLayer2D.GeometrySurface.OuterLoop.GetMinX() > SoilProfile2D.Geometry.Left + 0.0001 ||
                        soilLayer2D.GeometrySurface.OuterLoop.GetMaxX() < SoilProfile2D.Geometry.Right - 0.0001)
                    {
                        validations.Add( new ValidationResult( ValidationResultType.Error,
                            LocalizationManager.GetTranslatedText( typeof(Location), "NoAquiferCompleteWidth" ), soilLayer2D ) );
                    }
                }
            }

            // A profile without any aquifer gets one error with the profile as subject.
            if ( !atLeastOneAquifer )
            {
                validations.Add( new ValidationResult( ValidationResultType.Error,
                    LocalizationManager.GetTranslatedText( typeof(Location), "NoAquifer" ), SoilProfile2D ) );
            }

            //PL3 point
            if ( dikeSoilScenario == DikeSoilScenario.NoSand )
            {
                // Under NoSand, the cut is taken 0.001 past the polder-side dike toe, or at the
                // surface line's largest X when that point is undefined.
                var x = Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder) != null
                    ? Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeToeAtPolder).X + 0.001
                    : Surfaceline.Geometry.GetMaxX();

                var dike1DBelowPL3Point = SoilProfile2D.GetSoilProfile1D( x );
                // Sort reorders the cut profile's layer list in place; the check then reads the
                // first layer in that order.
                dike1DBelowPL3Point.Layers.Sort();
                if ( dike1DBelowPL3Point.Layers[0].IsAquifer )
                {
                    validations.Add( new ValidationResult( ValidationResultType.Error,
                        LocalizationManager.GetTranslatedText( typeof(Location), "FirstLayerBelowDikeIsAquifer" ), SoilProfile2D ) );
                }
            }

            //PL4 point
            if ( dikeSoilScenario == DikeSoilScenario.ClayDikeOnSand )
            {
                // Under ClayDikeOnSand the cut is taken at the polder-side dike top itself, with
                // the same fallback to the largest X.
                var x = Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder) != null
                    ? Surfaceline.CharacteristicPoints.GetGeometryPoint(CharacteristicPointType.DikeTopAtPolder).X
                    : Surfaceline.Geometry.GetMaxX();

                var dike1DBelowPL4Point = SoilProfile2D.GetSoilProfile1D( x );
                dike1DBelowPL4Point.Layers.Sort();
                if ( dike1DBelowPL4Point.Layers[0].IsAquifer )
                {
                    validations.Add( new ValidationResult( ValidationResultType.Error,
                        LocalizationManager.GetTranslatedText( typeof(Location), "DikeIsAquifer" ), SoilProfile2D ) );
                }
            }

            return validations.ToArray();
        }

        /// <summary>
        /// Reports a missing river level when it is needed: for inward locations or under
        /// RingtoetsWti2017, and only in CreateWaternet mode. An outward location under another
        /// method needs WaterLevelRiverLow instead, which Validate checks.
        /// </summary>
        [ValidateAttribute]
        public ValidationResult[] ValidateWaterLevelRiver()
        {
            var validations = new List<ValidationResult>();

            if ( Inwards || plLineCreationMethod == PlLineCreationMethod.RingtoetsWti2017 )
            {
                if ( double.IsNaN( WaterLevelRiver ) )
                {
                    if ( waternetCreationMode == WaternetCreationMode.CreateWaternet )
                    {
                        validations.Add( BuildErrorValidationResultForThis( "WaterLevelRiverNotPresent" ) );
                    }
                }
            }
            return validations.ToArray();
        }



        #endregion

        #region Implementation of ICoordinates

        /// <summary>
        /// X and Y are plain auto-properties for IGeographicPoint and publish no change events.
        /// </summary>
        [Browsable(false)]
        public double X { get; set; }

        [Browsable(false)]
        public double Y { get; set; }

        #endregion

        /// <summary>
        /// Receives every AfterChange published through the static event, from all senders. Only
        /// events from this instance's own PiezometricHeads pass the reference check.
        /// </summary>
        private void DataEventPublisher_OnAfterChange( object sender, PublishEventArgs e )
        {
            if ( ReferenceEquals( sender, piezometricHeads ) )
            {
                // Republishes without a property name, with this Location as sender. Since that
                // sender is not piezometricHeads, the handler ignores its own event and does not
                // loop.
                DataEventPublisher.AfterChange( this );
            }
        }
        
        /// <summary>
        /// Undoes both registrations from the constructor and the PiezometricHeads setter. Without
        /// this call the static event keeps the instance reachable and it keeps relaying events.
        /// </summary>
        public void Dispose()
        {
            DataEventPublisher.RemoveListenerForSenders( EventType.AfterChange, this, piezometricHeads );
            DataEventPublisher.OnAfterChange -= DataEventPublisher_OnAfterChange;
        }

        
        /// <summary>
        /// Supplies the allowed values for a property. Only WaternetCreationMode has a restricted
        /// list; any other name gives null.
        /// </summary>
        public ICollection GetDomain(string property)
        {
            switch (property)
            {
                case "WaternetCreationMode":
                    // CreatePhreaticAndHeadLinesOnly is offered only under RingtoetsWti2017,
                    // matching the PlLineCreationMethod setter, which moves that mode to
                    // CreateWaternet when another method is chosen.
                    return PlLineCreationMethod == PlLineCreationMethod.RingtoetsWti2017
                               ? new[] { WaternetCreationMode.CreateWaternet, WaternetCreationMode.CreatePhreaticAndHeadLinesOnly, WaternetCreationMode.FillInWaternetValues }
                               : new[] { WaternetCreationMode.CreateWaternet, WaternetCreationMode.FillInWaternetValues };
            }

            return null;
        }
    }
}
