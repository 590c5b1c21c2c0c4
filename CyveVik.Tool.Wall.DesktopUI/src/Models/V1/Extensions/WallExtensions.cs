/*
 * Converts a version-one wall model and everything it contains into the version-two model. The
 * wall-level ToV2 builds the V2 wall through its constructor and passes in the converted openings,
 * stringer settings and load combinations. Documentation settings always come from
 * DocumentationSettingsService defaults, because no V1 value feeds them. Each collection goes
 * through a private overload that walks the source in order into a new List, so element order is
 * kept and the result is built at once. Load combinations convert their point, stringer Fx,
 * stringer Fy and uniform loads the same way.
 */
using System.Collections.Generic;

using CyveVik.Tool.Wall.DesktopUI.Services;

namespace CyveVik.Tool.Wall.DesktopUI.Models.V1.Extensions
{
    internal static class WallExtensions
    {
        /// <summary>
        /// The V2 constructor takes all of these arguments by position, so their order must match
        /// its parameter list. Swapping two of the double distances would still compile and would
        /// silently mix up the values.
        /// </summary>
        internal static Models.V2.Wall ToV2(this Wall model)
        {
            // Whatever a V1 file held, the converted wall always gets the default documentation
            // settings.
            return new Models.V2.Wall(model.Width, model.Height, model.StringerDistanceLeft, model.StringerDistanceTop, model.StringerDistanceRight, model.StringerDistanceBottom, model.Openings.ToV2(), model.StringerSettings.ToV2(), model.LoadCombinations.ToV2(), model.MaxCompression, model.XDistanceLeftAnchorage, model.XDistanceRightAnchorage, model.CalculateReaction, DocumentationSettingsService.GetDefaultDocumentationSettings());
        }

        /// <summary>
        /// A null source throws as soon as foreach starts. An empty source gives an empty list, not
        /// null.
        /// </summary>
        private static IEnumerable<V2.Opening> ToV2(this IEnumerable<Opening> model)
        {
            List<V2.Opening> result = new();

            foreach (Opening opening in model)
            {
                result.Add(opening.ToV2());
            }

            return result;
        }

        /// <summary>
        /// The four stringer distances and both corner coordinates pass through unchanged, with no
        /// reordering of X1/X2 or Y1/Y2 here.
        /// </summary>
        private static V2.Opening ToV2(this Opening model)
        {
            return new()
            {
                StringerDistanceBottom = model.StringerDistanceBottom,
                StringerDistanceLeft = model.StringerDistanceLeft,
                StringerDistanceRight = model.StringerDistanceRight,
                StringerDistanceTop = model.StringerDistanceTop,
                X1 = model.X1,
                Y1 = model.Y1,
                X2 = model.X2,
                Y2 = model.Y2,
            };
        }

        /// <summary>
        /// All six settings carry over one to one.
        /// </summary>
        private static V2.StringerSettings ToV2(this StringerSettings model)
        {
            return new()
            {
                UserXValues = model.UserXValues,
                UserYValues = model.UserYValues,
                XDistance = model.XDistance,
                YDistance = model.YDistance,
                XOpening = model.XOpening,
                YOpening = model.YOpening
            };
        }

        /// <summary>
        /// Keeps the order of the combinations, so the results can line up with the source.
        /// </summary>
        private static IEnumerable<V2.LoadCombination> ToV2(this IEnumerable<LoadCombination> model)
        {
            List<V2.LoadCombination> result = new();

            foreach (LoadCombination loadCombination in model)
            {
                result.Add(loadCombination.ToV2());
            }

            return result;
        }

        /// <summary>
        /// Name goes to the constructor and is then assigned again by the initializer, which runs
        /// after the constructor, so the final Name is model.Name either way.
        /// </summary>
        private static V2.LoadCombination ToV2(this LoadCombination model)
        {
            return new(model.Name)
            {
                Name = model.Name,
                PointLoads = model.PointLoads.ToV2(),
                StringerFxLoads = model.StringerFxLoads.ToV2(),
                StringerFyLoads = model.StringerFyLoads.ToV2(),
                UniformLoads = model.UniformLoads.ToV2()
            };
        }

        /// <summary>
        /// The same eager, order-keeping pattern is used for point loads.
        /// </summary>
        private static IEnumerable<V2.PointLoad> ToV2(this IEnumerable<PointLoad> model)
        {
            List<V2.PointLoad> result = new();

            foreach (PointLoad pointLoad in model)
            {
                result.Add(pointLoad.ToV2());
            }

            return result;
        }

        /// <summary>
        /// The Fx and Fy force components and the X, Y point of action are copied directly.
        /// </summary>
        private static V2.PointLoad ToV2(this PointLoad model)
        {
            return new()
            {
                ForceFx = model.ForceFx,
                ForceFy = model.ForceFy,
                X = model.X,
                Y = model.Y
            };
        }

        private static IEnumerable<V2.StringerFxLoad> ToV2(this IEnumerable<StringerFxLoad> model)
        {
            List<V2.StringerFxLoad> result = new();

            foreach (StringerFxLoad stringerFxLoad in model)
            {
                result.Add(stringerFxLoad.ToV2());
            }

            return result;
        }

        /// <summary>
        /// A horizontal stringer load acts at height Y between X1 and X2, and each value is copied
        /// unchanged.
        /// </summary>
        private static V2.StringerFxLoad ToV2(this StringerFxLoad model)
        {
            return new()
            {
                Force = model.Force,
                Y = model.Y,
                X2 = model.X2,
                X1 = model.X1
            };
        }

        private static IEnumerable<V2.StringerFyLoad> ToV2(this IEnumerable<StringerFyLoad> model)
        {
            List<V2.StringerFyLoad> result = new();

            foreach (StringerFyLoad stringerFyLoad in model)
            {
                result.Add(stringerFyLoad.ToV2());
            }

            return result;
        }

        /// <summary>
        /// A vertical stringer load acts at position X between Y1 and Y2, and each value is copied
        /// unchanged.
        /// </summary>
        private static V2.StringerFyLoad ToV2(this StringerFyLoad model)
        {
            return new()
            {
                Force = model.Force,
                X = model.X,
                Y2 = model.Y2,
                Y1 = model.Y1
            };
        }

        private static IEnumerable<V2.UniformLoad> ToV2(this IEnumerable<UniformLoad> model)
        {
            List<V2.UniformLoad> result = new();

            foreach (UniformLoad uniformLoad in model)
            {
                result.Add(uniformLoad.ToV2());
            }

            return result;
        }

        /// <summary>
        /// A uniform load keeps its force, its span X1 to X2 and its height Y.
        /// </summary>
        private static V2.UniformLoad ToV2(this UniformLoad model)
        {
            return new()
            {
                Force = model.Force,
                X2 = model.X2,
                X1 = model.X1,
                Y = model.Y
            };
        }
    }
}
