/*
 * Holds and validates the wall model of the earlier format. It has the same geometry, openings,
 * strip settings, load cases, compression limit and anchorage distances as the newer wall, but no
 * report settings. Construction throws on the first invalid number, so every instance has a finite
 * positive size with edge distances that fit inside it. The other V1 models call the Is...Valid
 * methods and the position checks to filter their own items, which leaves out any load, opening or
 * position lying outside this wall.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyveVik.Tool.Wall.DesktopUI.Models.V1
{
    public class Wall : ISaveableWallModel
    {
        /// <summary>
        /// Always 0 here, unlike the newer wall's 2.
        /// </summary>
        public int Version { get; } = 0;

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
            bool calculateReaction)
        {
            if (double.IsNaN(width) || width <= 0 || width >= double.MaxValue)
                throw new ArgumentOutOfRangeException(nameof(Width), $"'{width}' is not a valid input for {nameof(Width)}");
            Width = width;

            if (double.IsNaN(height) || height <= 0 || height >= double.MaxValue)
                throw new ArgumentOutOfRangeException(nameof(Height), $"'{height}' is not a valid input for {nameof(Height)}");
            Height = height;

            // Each edge distance must lie between 0 and the size and also leave room for the
            // opposite one. With height 3 and a bottom distance of 1, a top distance of up to 2 is
            // allowed, and 2.5 throws because 2.5 > 3 - 1.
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

            // Copied once into lists. A null sequence throws from ToList, while stringerSettings
            // is kept as passed, even if null.
            Openings = openings.ToList();
            StringerSettings = stringerSettings;
            LoadCombinations = loadCombinations.ToList();

            // These three values only need to be finite and above zero; they are not compared with
            // width or height.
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

        /// <summary>
        /// The Opening setters already exclude negatives, so the &gt;= 0 tests only repeat that
        /// rule. The inequality tests rule out openings of zero width or height, and an edge
        /// distance of exactly 0, which the setter allows, is rejected here.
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
        /// PointLoad.Y is nullable: a null Y makes Y &gt; Height false, so the negation is true and
        /// a load with no height passes. X is never negative because of its setter, so only its
        /// upper bound is tested.
        /// </summary>
        internal bool IsPointLoadValid(PointLoad load)
        {
            return load.X <= Width && !(load.Y > Height);
        }
        /// <summary>
        /// Needs both ends within the width, a nonzero span and the same null-tolerant Y test. With
        /// Width 5, X1 = 1 and X2 = 5 pass, while X1 = X2 = 2 fails.
        /// </summary>
        internal bool IsUniformLoadValid(UniformLoad load)
        {
            return load.X2 <= Width && load.X1 <= Width && !(load.Y > Height) && load.X1 != load.X2;
        }
        /// <summary>
        /// StringerFxLoad.Y is not nullable, so a plain &lt;= is used. The X1 != X2 test also keeps
        /// GetForcePerLength from dividing by zero on loads that pass.
        /// </summary>
        internal bool IsStringerFxLoadValid(StringerFxLoad load)
        {
            return load.X2 <= Width && load.X1 <= Width && load.Y <= Height && load.X1 != load.X2;
        }
        /// <summary>
        /// Vertical counterpart: X must lie within the width, both Y ends within the height, and Y1
        /// != Y2.
        /// </summary>
        internal bool IsStringerFyLoadValid(StringerFyLoad load)
        {
            return load.X <= Width && load.Y2 <= Height && load.Y1 <= Height && load.Y1 != load.Y2;
        }
        internal List<Opening> GetValidOpenings()
        {
            return Openings.Where(item => IsOpeningValid(item)).ToList();
        }
        /// <summary>
        /// StringerSettings.GetValidUserXValues uses this inclusive range 0..Width, and
        /// IsValidYValue applies the same rule with Height.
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
