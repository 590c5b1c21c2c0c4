/*
 * Groups a named set of uniform, point and strip loads and, for a given wall, hands back only the
 * loads that wall accepts. Each load list starts empty, and its init setter rejects null and
 * stores its own copy. The GetValid methods pass each item to the matching Is...Valid test on Wall
 * and return new lists.
 */
using CyveVik.Tool.Wall.DesktopUI.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyveVik.Tool.Wall.DesktopUI.Models.V1
{
    public class LoadCombination
    {
        public LoadCombination(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Name is stored as given, with no null or empty check.
        /// </summary>
        public string Name { get; init; }
        private List<UniformLoad> _uniformLoads = new List<UniformLoad>();
        public IEnumerable<UniformLoad> UniformLoads
        {
            get => _uniformLoads;
            // Rejecting null keeps the getter from ever returning null. The reference test skips
            // the copy only when the backing list itself is assigned back; any other input is
            // copied with ToList. The other three load collections follow the same rule.
            init
            {
                if (value is null)
                    throw new ArgumentNullException(nameof(UniformLoads));
                if (value == _uniformLoads)
                    return;
                _uniformLoads = value.ToList();
            }
        }
        private List<PointLoad> _pointLoads = new List<PointLoad>();
        public IEnumerable<PointLoad> PointLoads
        {
            get => _pointLoads;
            init
            {
                if (value is null)
                    throw new ArgumentNullException(nameof(PointLoads));
                if (value == _pointLoads)
                    return;
                _pointLoads = value.ToList();
            }
        }
        private List<StringerFxLoad> _stringerFxLoads = new List<StringerFxLoad>();
        public IEnumerable<StringerFxLoad> StringerFxLoads
        {
            get => _stringerFxLoads;
            init
            {
                if (value is null)
                    throw new ArgumentNullException(nameof(StringerFxLoads));
                if (value == _stringerFxLoads)
                    return;
                _stringerFxLoads = value.ToList();
            }
        }
        private List<StringerFyLoad> _stringerFyLoads = new List<StringerFyLoad>();
        public IEnumerable<StringerFyLoad> StringerFyLoads
        {
            get => _stringerFyLoads;
            init
            {
                if (value is null)
                    throw new ArgumentNullException(nameof(StringerFyLoads));
                if (value == _stringerFyLoads)
                    return;
                _stringerFyLoads = value.ToList();
            }
        }

        /// <summary>
        /// Filters against the wall passed in, so one combination can yield different loads for
        /// different walls; the stored list is not changed.
        /// </summary>
        internal List<UniformLoad> GetValidUniformLoads(Wall wall)
        {
            return UniformLoads.Where(item => wall.IsUniformLoadValid(item)).ToList();
        }
        internal List<PointLoad> GetValidPointLoads(Wall wall)
        {
            return PointLoads.Where(item => wall.IsPointLoadValid(item)).ToList();
        }
        internal List<StringerFxLoad> GetValidStringerFxLoads(Wall wall)
        {
            return StringerFxLoads.Where(item => wall.IsStringerFxLoadValid(item)).ToList();
        }
        internal List<StringerFyLoad> GetValidStringerFyLoads(Wall wall)
        {
            return StringerFyLoads.Where(item => wall.IsStringerFyLoadValid(item)).ToList();
        }
        /// <summary>
        /// Makes the copy by converting this instance to JSON with JsonService and reading a new
        /// LoadCombination back from that text, rather than copying fields one by one.
        /// </summary>
        internal LoadCombination Clone()
        {
            string json = JsonService.ConvertToJson(this);
            return JsonService.ConvertToModel<LoadCombination>(json);
        }
    }
}
