/*
 * Validates and stores the size, edge distances, openings, strip settings, load cases, compression
 * limit, anchorage distances and report settings of one wall, then offers filters that other
 * models use to drop openings, loads and positions outside it. The constructor checks each number
 * in parameter order and throws ArgumentOutOfRangeException on the first bad one, so a built
 * instance has finite positive width and height, with edge distances that fit inside them.
 * Collections are copied into lists once, and the filters compare against Width and Height without
 * changing what is stored.
 */
using CyveVik.Tool.Wall.DesktopUI.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyveVik.Tool.Wall.DesktopUI.Models.V2
{
    public class Wall : ISaveableWallModel
    {
        /// <summary>
        /// Constant 2 for every instance, while the V1 wall reports 0.
        /// </summary>
        public int Version { get; } = 2;

        /// <summary>
        /// When several inputs are bad, only the first in check order is reported. The exception
        /// names the property, such as Width, not the constructor argument.
        /// </summary>
        public Wall(
            double width,
            double height,
            double stringerDistanceLeft,
            double stringerDistanceTop,
            double stringerDistanceRight,
            double stringerDistanceBottom,
            IEnumerable<Opening> openings,
            StringerSettings stringerSettings,
            IEnumerable<LoadCombination> loadCombinations,
            double maxCompression,
            double xDistanceLeftAnchorage,
            double xDistanceRightAnchorage,
            bool calculateReaction,
            DocumentationSettings documentationSettings)
        {
            // Rejects NaN, zero, negatives, double.MaxValue and positive infinity, since infinity
            // also meets the >= test; any finite value above zero passes.
            if (double.IsNaN(width) || width <= 0 || width >= double.MaxValue)
                throw new ArgumentOutOfRangeException(nameof(Width), $"'{width}' is not a valid input for {nameof(Width)}");
            Width = width;

            if (double.IsNaN(height) || height <= 0 || height >= double.MaxValue)
                throw new ArgumentOutOfRangeException(nameof(Height), $"'{height}' is not a valid input for {nameof(Height)}");
            Height = height;

            // Left plus right must also fit in the width. With width 4 and right 3.5, a left of 1
            // fails because 1 > 4 - 3.5 = 0.5. The right check repeats this test from its side,
            // and top and bottom are tested against the height in the same way.
            if (double.IsNaN(stringerDistanceLeft) || stringerDistanceLeft < 0 || stringerDistanceLeft >= double.MaxValue || stringerDistanceLeft > width || stringerDistanceLeft > width - stringerDistanceRight)
                throw new ArgumentOutOfRangeException(nameof(StringerDistanceLeft), $"'{stringerDistanceLeft}' is not a valid input for {nameof(StringerDistanceLeft)}");
            StringerDistanceLeft = stringerDistanceLeft;

            if (double.IsNaN(stringerDistanceTop) || stringerDistanceTop < 0 || stringerDistanceTop >= double.MaxValue || stringerDistanceTop > height || stringerDistanceTop > height - stringerDistanceBottom)
                throw new ArgumentOutOfRangeException(nameof(StringerDistanceTop), $"'{stringerDistanceTop}' is not a valid input for {nameof(StringerDistanceTop)}");
            StringerDistanceTop = stringerDistanceTop;

            if (double.IsNaN(stringerDistanceRight) || stringerDistanceRight < 0 || stringerDistanceRight >= double.MaxValue || stringerDistanceRight > width || stringerDistanceRight > width - stringerDistanceLeft)
                throw new ArgumentOutOfRangeException(nameof(StringerDistanceRight), $"'{stringerDistanceRight}' is not a valid input for {nameof(StringerDistanceRight)}");
            StringerDistanceRight = stringerDistanceRight;

            if (double.IsNaN(stringerDistanceBottom) || stringerDistanceBottom < 0 || stringerDistanceBottom >= double.MaxValue || stringerDistanceBottom > height || stringerDistanceBottom > height - stringerDistanceTop)
                throw new ArgumentOutOfRangeException(nameof(StringerDistanceBottom), $"'{stringerDistanceBottom}' is not a valid input for {nameof(StringerDistanceBottom)}");
            StringerDistanceBottom = stringerDistanceBottom;

            // ToList copies the sequences, so later changes to the caller's collections do not
            // reach the wall, and a null sequence makes ToList throw. stringerSettings is stored
            // without any check.
            Openings = openings.ToList();
            StringerSettings = stringerSettings;
            LoadCombinations = loadCombinations.ToList();

            if (double.IsNaN(maxCompression) || maxCompression <= 0 || maxCompression >= double.MaxValue)
                throw new ArgumentOutOfRangeException(nameof(MaxCompression), $"'{maxCompression}' is not a valid input for {nameof(MaxCompression)}");
            MaxCompression = maxCompression;

            if (double.IsNaN(xDistanceLeftAnchorage) || xDistanceLeftAnchorage <= 0 || xDistanceLeftAnchorage >= double.MaxValue)
                throw new ArgumentOutOfRangeException(nameof(XDistanceLeftAnchorage), $"'{xDistanceLeftAnchorage}' is not a valid input for {nameof(XDistanceLeftAnchorage)}");
            XDistanceLeftAnchorage = xDistanceLeftAnchorage;

            if (double.IsNaN(xDistanceRightAnchorage) || xDistanceRightAnchorage <= 0 || xDistanceRightAnchorage >= double.MaxValue)
                throw new ArgumentOutOfRangeException(nameof(XDistanceRightAnchorage), $"'{xDistanceRightAnchorage}' is not a valid input for {nameof(XDistanceRightAnchorage)}");
            XDistanceRightAnchorage = xDistanceRightAnchorage;

            CalculateReaction = calculateReaction;

            // A null argument is replaced by the service's default, so the property is non-null
            // right after construction; its public setter can still change it later.
            if (documentationSettings == null)
            {
                DocumentationSettings = DocumentationSettingsService.GetDefaultDocumentationSettings();
            }
            else
            {
                DocumentationSettings = documentationSettings;
            }
        }

        public double Width { get; }
        public double Height { get; }
        public double StringerDistanceLeft { get; }
        public double StringerDistanceTop { get; }
        public double StringerDistanceRight { get; }
        public double StringerDistanceBottom { get; }
        public IEnumerable<Opening> Openings { get; }
        public StringerSettings StringerSettings { get; }
        public IEnumerable<LoadCombination> LoadCombinations { get; }
        public bool CalculateReaction { get; }
        public double MaxCompression { get; }
        public double XDistanceLeftAnchorage { get; }
        public double XDistanceRightAnchorage { get; }
        public DocumentationSettings DocumentationSettings { get; set; }

        /// <summary>
        /// An opening passes only if all four coordinates lie in 0..Width or 0..Height inclusive,
        /// both extents are nonzero and all four edge distances are strictly positive. The order of
        /// X1 against X2, or of Y1 against Y2, is not checked.
        /// </summary>
        internal bool IsOpeningValid(Opening opening)
        {
            return opening.X1 <= Width && opening.X1 >= 0 && opening.X1 != opening.X2 && opening.Y1 != opening.Y2 &&
                   opening.X2 <= Width && opening.X2 >= 0 && opening.Y1 <= Height && opening.Y1 >= 0 &&
                   opening.Y2 <= Height && opening.Y2 >= 0 && opening.StringerDistanceRight > 0 &&
                   opening.StringerDistanceBottom > 0 && opening.StringerDistanceLeft > 0 &&
                   opening.StringerDistanceTop > 0;
        }
        /// <summary>
        /// Only upper bounds are tested. With !(Y &gt; Height), a nullable Y that has no value
        /// makes the lifted comparison false, so the load passes.
        /// </summary>
        internal bool IsPointLoadValid(PointLoad load)
        {
            return load.X <= Width && !(load.Y > Height);
        }
        internal bool IsUniformLoadValid(UniformLoad load)
        {
            return load.X2 <= Width && load.X1 <= Width && !(load.Y > Height) && load.X1 != load.X2;
        }
        internal bool IsStringerFxLoadValid(StringerFxLoad load)
        {
            return load.X2 <= Width && load.X1 <= Width && load.Y <= Height && load.X1 != load.X2;
        }
        internal bool IsStringerFyLoadValid(StringerFyLoad load)
        {
            return load.X <= Width && load.Y2 <= Height && load.Y1 <= Height && load.Y1 != load.Y2;
        }
        /// <summary>
        /// Returns a new list in stored order; rejected openings stay in Openings.
        /// </summary>
        internal List<Opening> GetValidOpenings()
        {
            return Openings.Where(item => IsOpeningValid(item)).ToList();
        }
        /// <summary>
        /// Both bounds are inclusive: with Width 6, the values 0 and 6 pass while -0.1 and 6.1
        /// fail. IsValidYValue applies the same rule against Height.
        /// </summary>
        internal bool IsValidXValue(double value)
        {
            return value <= Width && value >= 0;
        }

        internal bool IsValidYValue(double value)
        {
            return value <= Height && value >= 0;
        }
    }
}
