/*
 * Holds a plane grid model built up through COM calls, with every part of it kept in one
 * ModelState object. Add calls that take node positions first put those positions on the grid
 * through addNodeCoordinates. They then find or create the target item, matching locations to five
 * decimals through Helpers, and append a line to APIMessages. Loads and group members need their
 * load combination or group to exist already, or the call throws, so AddLoadCombination must come
 * before AddNodeLoad and each group setter before its AddXToGroup call. SaveFile serializes the
 * whole state, and LoadAPIModel swaps it for a deserialized one, which is the only way the result
 * lists change here.
 */
using CyveVikAPI.COMVisibleInterfaces;
using CyveVikAPI.CreateCyveVik;
using CyveVikAPI.Enums;
using CyveVikAPI.Models;
using CyveVikAPI.Models.Reinforcement;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace CyveVikAPI
{
    /// <summary>
    /// The COM class behind IVisible_Methods: every call works on the model's state and appends
    /// what it did to APIMessages. SaveFile writes that state as the JSON file the CyveVik program
    /// opens, and LoadAPIModel reads it back.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("19683780-952F-455C-9C7E-5F842A0DDC26")]
    public class CyveVikModel : IVisible_Methods
    {
        /// <summary>
        /// Unset values are NaN, so named floating-point literals are allowed; read-only views are
        /// left out of the file.
        /// </summary>
        private static readonly JsonSerializerOptions jsonOptions = new()
        {
            WriteIndented = true,
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
            IgnoreReadOnlyProperties = true
        };

        /// <summary>
        /// Each call is passed the current state's lists, so calls made after LoadAPIModel work on
        /// the loaded lists.
        /// </summary>
        private readonly SupportGenerator supportGenerator = new();

        /// <summary>
        /// Not readonly because LoadAPIModel replaces the whole object, and every property below
        /// reads through this field so that it reflects the latest load.
        /// </summary>
        private ModelState state = new();

        #region Properties

        /// <summary>
        /// ToArray builds a new array on each read, so a COM caller gets a snapshot. Resizing it
        /// does not change the model, but the model objects in the arrays of reference types are
        /// the same instances.
        /// </summary>
        public double[] xCoordinatesArr => state.XCoordinates.ToArray();
        public double[] yCoordinatesArr => state.YCoordinates.ToArray();
        public APILoadCombinationModel[] LoadCombinationsArr => state.LoadCombinations.ToArray();
        public APIStringerModel[] StringersArr => state.Stringers.ToArray();
        public APIOpeningModel[] OpeningsArr => state.Openings.ToArray();
        public APINodeSupportModel[] NodeSupportsArr => state.NodeSupports.ToArray();
        public APIStringerSupportModel[] StringerSupportsArr => state.StringerSupports.ToArray();
        public APIShearFieldLimitGroupModel[] ShearFieldLimitGroupsArr => state.ShearFieldLimitGroups.ToArray();

        /// <summary>
        /// Grows by one or more "\n"-terminated lines per call, and nothing in this class empties
        /// it, so callers see every message since the object was created.
        /// </summary>
        public string APIMessages { get; private set; } = "";

        /// <summary>
        /// Result lists are filled only when LoadAPIModel reads a file that contains them; no
        /// method here adds to them.
        /// </summary>
        public APINodeReactionModel[] NodeReactionsArr => state.NodeReactions.ToArray();
        public APIStringerReactionModel[] StringerReactionsArr => state.StringerReactions.ToArray();
        public APIStringerForceModel[] StringerForcesArr => state.StringerForces.ToArray();
        public APIShearFieldResultModel[] ShearFieldResultsArr => state.ShearFieldResults.ToArray();

        public APIStringerReinforcementGroupModel[] StringerReinforcementGroupArr => state.StringerReinforcementGroups.ToArray();
        public APIShearReinforcementGroupModel[] ShearReinforcementGroupArr => state.ShearReinforcementGroups.ToArray();

        #endregion Properties

        #region Files

        /// <summary>
        /// Opens a saved model in the program registered for its file type.
        /// </summary>
        public void OpenModel(string filePath = "")
        {
            // File.Exists returns false for the empty default path, so calling with no argument
            // throws here.
            if (!File.Exists(filePath))
                throw new Exception("Failed to open file");

            // UseShellExecute hands the path to the shell, which opens it with the program linked
            // to the file type; without it, Process.Start would try to run the file itself as an
            // executable.
            var process = new Process
            {
                StartInfo = new ProcessStartInfo(filePath) { UseShellExecute = true }
            };
            // The started process is not waited for, so the message below is appended as soon as
            // it launches.
            process.Start();

            APIMessages += $"Model {filePath} is opened." + "\n";
        }

        /// <summary>
        /// Replaces the whole state, results included, with the one saved in the file.
        /// </summary>
        public void LoadAPIModel(string savedFilePath = "")
        {
            // The assignment happens only after reading and parsing succeed, so a missing file, a
            // read failure or a JSON null leaves the old state in place. Keys absent from the file
            // keep the empty lists from ModelState's initializers.
            state = JsonSerializer.Deserialize<ModelState>(File.ReadAllText(savedFilePath), jsonOptions)
                ?? throw new Exception($"{savedFilePath} holds no model.");

            APIMessages += $"Model is loaded from {savedFilePath}." + "\n";
        }

        /// <summary>
        /// Pads the prescribed reactions with zeros for every load combination, then writes the
        /// state to the file, which is created or overwritten.
        /// </summary>
        public void SaveFile(string path)
        {
            // Runs on the live support lists before serializing, so whatever the generator adds
            // ends up both in the file and in the in-memory model. The generator's returned text
            // is appended to the log.
            APIMessages += supportGenerator.AddZerosToNodeSupports(state.LoadCombinations, state.NodeSupports);
            APIMessages += supportGenerator.AddZerosCustomReactionsToStringerSupports(state.LoadCombinations, state.StringerSupports);

            // With these options, NaN values are written as the string "NaN", and getter-only
            // views such as CalculationResultTypeString are left out.
            File.WriteAllText(path, JsonSerializer.Serialize(state, jsonOptions));

            APIMessages += $"Model is saved to {path}." + "\n";
        }

        #endregion Files

        #region Coordinates and loads

        /// <summary>
        /// Duplicates within five decimals are dropped by addCoordinate, so calling this twice with
        /// 3.0 adds one entry and logs once.
        /// </summary>
        public void AddXCoordinate(double xCoordinate)
        {
            addCoordinate(CoordinateType.X, xCoordinate);
        }

        public void AddYCoordinate(double yCoordinate)
        {
            addCoordinate(CoordinateType.Y, yCoordinate);
        }

        /// <summary>
        /// Names are compared exactly and case-sensitively, so "ULS" and "uls" become two
        /// combinations; a repeated name is ignored without a message.
        /// </summary>
        public void AddLoadCombination(string name)
        {
            if (state.LoadCombinations.Find(item => item.Name == name) == null)
            {
                state.LoadCombinations.Add(new APILoadCombinationModel() { Name = name });
                APIMessages += $"Load combination = {name} is added." + "\n";
            }
        }

        /// <summary>
        /// A node off the grid adds its coordinates; a load already at the node (to five decimals)
        /// is summed with the new one unless replaceLoad is set.
        /// </summary>
        public void AddNodeLoad(string loadCombinationName, double xCoordinate, double yCoordinate, double fx, double fy, bool replaceLoad = false)
        {
            // Looking up the combination first means an unknown name throws before any coordinate
            // is added, leaving the grid unchanged.
            APILoadCombinationModel loadCombination = findLoadCombination(loadCombinationName);
            addNodeCoordinates(xCoordinate, yCoordinate);

            // Loads at 1.000004 and 1.0 both round to 1.0 and count as one node; the entry keeps
            // the coordinates of the first load.
            APINodeLoadModel? nodeLoad = loadCombination.NodeLoads.Find(item => Helpers.isSameCoordinate(item.XCoordinate, xCoordinate) && Helpers.isSameCoordinate(item.YCoordinate, yCoordinate));
            if (nodeLoad == null)
            {
                loadCombination.NodeLoads.Add(new APINodeLoadModel() { XCoordinate = xCoordinate, YCoordinate = yCoordinate, Fx = fx, Fy = fy });
                APIMessages += $"Node load fx = {fx} and fy = {fy} at x = {xCoordinate}m and y = {yCoordinate}m is added to load combination = {loadCombinationName}." + "\n";
            }
            else
            {
                // With an existing fx of 10 and a new fx of 5, the result is 15 when summing and 5
                // when replaceLoad is set.
                nodeLoad.Fx = replaceLoad ? fx : nodeLoad.Fx + fx;
                nodeLoad.Fy = replaceLoad ? fy : nodeLoad.Fy + fy;
                APIMessages += $"Node load at x = {nodeLoad.XCoordinate}m and y = {nodeLoad.YCoordinate}m in load combination = {loadCombinationName} is changed -> fx = {nodeLoad.Fx} and fy = {nodeLoad.Fy}." + "\n";
            }
        }

        /// <summary>
        /// Unlike node loads, stringer loads are never merged: two calls on the same stringer give
        /// two entries in StringerLoads.
        /// </summary>
        public void AddStringerLoad(string loadCombinationName, double x1, double x2, double y1, double y2, double f)
        {
            APILoadCombinationModel loadCombination = findLoadCombination(loadCombinationName);
            addNodeCoordinates(x1, y1);
            addNodeCoordinates(x2, y2);

            // The ends are stored in the order given, so x1 may be greater than x2.
            loadCombination.StringerLoads.Add(new APIStringerLoadModel() { X1 = x1, X2 = x2, Y1 = y1, Y2 = y2, F = f });
            APIMessages += $"Stringer load f = {f} at x1 = {x1}m, x2 = {x2}m, y1 = {y1}m and y2 = {y2}m is added to load combination = {loadCombinationName}." + "\n";
        }

        #endregion Coordinates and loads

        #region Stringers, openings and supports

        public void AddCompressionOnlyStringer(double x1, double x2, double y1, double y2)
        {
            setStringerType(StringerType.CompressionOnly, x1, x2, y1, y2);
        }

        public void AddInactiveStringer(double x1, double x2, double y1, double y2)
        {
            setStringerType(StringerType.Inactive, x1, x2, y1, y2);
        }

        /// <param name="isFictitious">The interface names this removeInternalStringers.</param>
        public void AddOpening(bool isFictitious, double x1, double x2, double y1, double y2)
        {
            // Openings are appended without any duplicate check, so the same rectangle added twice
            // is stored twice.
            addNodeCoordinates(x1, y1);
            addNodeCoordinates(x2, y2);

            state.Openings.Add(new APIOpeningModel() { IsFictitious = isFictitious, X1 = x1, X2 = x2, Y1 = y1, Y2 = y2 });
            APIMessages += $"Opening at x1 = {x1}m, x2 = {x2}m, y1 = {y1}m and y2 = {y2}m with isFictitious = {isFictitious} is added." + "\n";
        }

        public void AddNodeSupport(bool fxFixed, bool fyFixed, double x, double y, string fxReaction = "", string fyReaction = "", string loadCombinationName = "")
        {
            addNodeCoordinates(x, y);

            // An empty reaction string becomes NaN, meaning no prescribed value.
            // loadCombinationName defaults to "" and is passed on as it is.
            APIMessages += supportGenerator.AddNodeSupport(fxFixed, fyFixed, x, y, state.LoadCombinations, state.NodeSupports, parseOrNaN(fxReaction), parseOrNaN(fyReaction), loadCombinationName);
        }

        public void AddStringerSupport(double x1, double x2, double y1, double y2, string reaction = "", string loadCombinationName = "")
        {
            addNodeCoordinates(x1, y1);
            addNodeCoordinates(x2, y2);

            APIMessages += supportGenerator.AddStringerSupport(x1, x2, y1, y2, state.LoadCombinations, state.StringerSupports, parseOrNaN(reaction), loadCombinationName);
        }

        #endregion Stringers, openings and supports

        #region Groups

        /// <summary>
        /// The group is created on first use and its limit is overwritten on later calls; an empty
        /// shearLimit stores NaN and is logged as "auto".
        /// </summary>
        public void AddShearFieldLimitGroup(string shearLimit = "", int groupNo = 1)
        {
            APIShearFieldLimitGroupModel? group = state.ShearFieldLimitGroups.Find(item => item.GroupNo == groupNo);
            if (group == null)
            {
                group = new APIShearFieldLimitGroupModel() { GroupNo = groupNo };
                state.ShearFieldLimitGroups.Add(group);
            }

            group.ShearLimit = parseOrNaN(shearLimit);
            APIMessages += $"Shear field limit group = {groupNo} is set -> shear limit = {(shearLimit == "" ? "auto" : group.ShearLimitString)}." + "\n";
        }

        public void AddShearFieldToLimitGroup(double x1, double x2, double y1, double y2, int groupNo = 1)
        {
            // Throws unless AddShearFieldLimitGroup has already created this group number.
            APIShearFieldLimitGroupModel group = state.ShearFieldLimitGroups.Find(item => item.GroupNo == groupNo)
                ?? throw new Exception($"Shear field limit group = {groupNo} does not exist.");

            // The duplicate check covers only this group's list, so the same field can also be
            // placed in another limit group.
            addShearField(group.ShearFields, x1, x2, y1, y2, $"shear field limit group = {groupNo}");
        }

        /// <summary>
        /// Unlike the stringer group, n is an int here and is stored as given, with no automatic
        /// option.
        /// </summary>
        public void AddShearReinforcementGroup(int n, string øx, string sx, string øy, string sy, int groupNo = 1)
        {
            APIShearReinforcementGroupModel? group = state.ShearReinforcementGroups.Find(item => item.GroupNo == groupNo);
            if (group == null)
            {
                group = new APIShearReinforcementGroupModel() { GroupNo = groupNo };
                state.ShearReinforcementGroups.Add(group);
            }

            // Later calls overwrite these settings but keep the shear fields already added to the
            // group.
            group.nLayers = n;
            group.øX = parseOrNaN(øx);
            group.SpacingX = parseOrNaN(sx);
            group.øY = parseOrNaN(øy);
            group.SpacingY = parseOrNaN(sy);
            APIMessages += $"Shear reinforcement group = {groupNo} is set -> n = {n}, øx = {group.øX}, sx = {group.SpacingX}, øy = {group.øY} and sy = {group.SpacingY}." + "\n";
        }

        public void AddShearFieldToReinforcementGroup(double x1, double x2, double y1, double y2, int groupNo = 1)
        {
            APIShearReinforcementGroupModel group = state.ShearReinforcementGroups.Find(item => item.GroupNo == groupNo)
                ?? throw new Exception($"Shear reinforcement group = {groupNo} does not exist.");

            addShearField(group.ShearFields, x1, x2, y1, y2, $"shear reinforcement group = {groupNo}");
        }

        public void AddStringerReinforcementGroup(string n, string ø, int groupNo = 1)
        {
            APIStringerReinforcementGroupModel? group = state.StringerReinforcementGroups.Find(item => item.GroupNo == groupNo);
            if (group == null)
            {
                group = new APIStringerReinforcementGroupModel() { GroupNo = groupNo };
                state.StringerReinforcementGroups.Add(group);
            }

            // A null or empty n means automatic, and the stored n is 0. Otherwise int.Parse throws
            // on input such as "2.5", and by then a newly created group is already in the list.
            group.AutoN = string.IsNullOrEmpty(n);
            group.n = group.AutoN ? 0 : int.Parse(n);
            group.ø = parseOrNaN(ø);
            APIMessages += $"Stringer reinforcement group = {groupNo} is set -> n = {group.n}, AutoN = {group.AutoN} and ø = {group.ø}." + "\n";
        }

        public void AddStringerToReinforcementGroup(double x1, double x2, double y1, double y2, int groupNo = 1)
        {
            APIStringerReinforcementGroupModel group = state.StringerReinforcementGroups.Find(item => item.GroupNo == groupNo)
                ?? throw new Exception($"Stringer reinforcement group = {groupNo} does not exist.");

            // Ends given in either order match, so (0,5,2,2) and (5,0,2,2) count as one stringer
            // in this group.
            if (Helpers.findStringerModelAtSameLocation(x1, x2, y1, y2, group.Stringers) == null)
            {
                group.Stringers.Add(new APIStringerModel() { X1 = x1, X2 = x2, Y1 = y1, Y2 = y2 });
                APIMessages += $"Stringer at x1 = {x1}m, x2 = {x2}m, y1 = {y1}m and y2 = {y2}m is added to stringer reinforcement group = {groupNo}." + "\n";
            }
        }

        #endregion Groups

        #region Clear

        /// <summary>
        /// Clearing the grid leaves loads, supports, openings and groups that refer to these
        /// coordinates in place.
        /// </summary>
        public void ClearXCoordinates()
        {
            state.XCoordinates.Clear();
            APIMessages += "All x-coordinates are cleared." + "\n";
        }

        public void ClearYCoordinates()
        {
            state.YCoordinates.Clear();
            APIMessages += "All y-coordinates are cleared." + "\n";
        }

        /// <summary>
        /// Clearing the combinations also drops their loads, but the prescribed reactions in
        /// supports still carry the old combination names.
        /// </summary>
        public void ClearLoadCombinations()
        {
            state.LoadCombinations.Clear();
            APIMessages += "All load combinations are cleared." + "\n";
        }

        /// <summary>
        /// Only entries of this type are removed, so inactive stringers stay in the list.
        /// </summary>
        public void ClearCompressionOnlyStringers()
        {
            state.Stringers.RemoveAll(item => item.StringerType == StringerType.CompressionOnly);
            APIMessages += "All compression only stringers are cleared." + "\n";
        }

        public void ClearInactiveStringers()
        {
            state.Stringers.RemoveAll(item => item.StringerType == StringerType.Inactive);
            APIMessages += "All inactive stringers are cleared." + "\n";
        }

        public void ClearOpenings()
        {
            state.Openings.Clear();
            APIMessages += "All openings are cleared." + "\n";
        }

        public void ClearNodeSupports()
        {
            state.NodeSupports.Clear();
            APIMessages += "All node supports are cleared." + "\n";
        }

        public void ClearStringerSupports()
        {
            state.StringerSupports.Clear();
            APIMessages += "All stringer supports are cleared." + "\n";
        }

        public void ClearShearFieldLimitGroups()
        {
            state.ShearFieldLimitGroups.Clear();
            APIMessages += "All shear field limit groups are cleared." + "\n";
        }

        public void ClearShearReinforcement()
        {
            state.ShearReinforcementGroups.Clear();
            APIMessages += "All shear reinforcement groups are cleared." + "\n";
        }

        public void ClearStringerReinforcement()
        {
            state.StringerReinforcementGroups.Clear();
            APIMessages += "All stringer reinforcement groups are cleared." + "\n";
        }

        #endregion Clear

        #region Private methods

        /// <summary>
        /// A coordinate already on the grid (to five decimals) is ignored.
        /// </summary>
        private void addCoordinate(CoordinateType coordinateType, double coordinate)
        {
            // The list is picked by reference, so the Add below writes straight into the state.
            List<double> coordinates = coordinateType == CoordinateType.X ? state.XCoordinates : state.YCoordinates;
            // 2.000001 and 2.0 both round to 2.00000 and count as one, but 2.00001 is kept apart.
            // The coordinates are kept in call order, not sorted.
            if (!coordinates.Exists(item => Helpers.isSameCoordinate(item, coordinate)))
            {
                coordinates.Add(coordinate);
                APIMessages += $"{coordinateType}-coordinate = {coordinate}m is added." + "\n";
            }
        }

        private void addNodeCoordinates(double x, double y)
        {
            addCoordinate(CoordinateType.X, x);
            addCoordinate(CoordinateType.Y, y);
        }

        /// <summary>
        /// Matched by exact name, like AddLoadCombination, so a different case throws.
        /// </summary>
        private APILoadCombinationModel findLoadCombination(string loadCombinationName)
        {
            return state.LoadCombinations.Find(item => item.Name == loadCombinationName)
                ?? throw new Exception($"Load combination = {loadCombinationName} does not exist.");
        }

        /// <summary>
        /// Unlike loads and supports, this does not put the end coordinates on the grid. A stringer
        /// set first to compression only and then to inactive stays one entry with the last type.
        /// </summary>
        private void setStringerType(StringerType stringerType, double x1, double x2, double y1, double y2)
        {
            APIStringerModel? stringer = Helpers.findStringerModelAtSameLocation(x1, x2, y1, y2, state.Stringers);
            if (stringer == null)
            {
                state.Stringers.Add(new APIStringerModel() { X1 = x1, X2 = x2, Y1 = y1, Y2 = y2, StringerType = stringerType });
                APIMessages += $"{stringerType} stringer at x1 = {x1}m, x2 = {x2}m, y1 = {y1}m and y2 = {y2}m is added." + "\n";
            }
            else
            {
                stringer.StringerType = stringerType;
                APIMessages += $"Stringer at x1 = {stringer.X1}m, x2 = {stringer.X2}m, y1 = {stringer.Y1}m and y2 = {stringer.Y2}m is changed -> {stringerType}." + "\n";
            }
        }

        /// <summary>
        /// groupName is used only in the log line; a field already in the list (corners in either
        /// order) is skipped silently.
        /// </summary>
        private void addShearField(List<APIShearFieldModel> shearFields, double x1, double x2, double y1, double y2, string groupName)
        {
            if (Helpers.findShearFieldModelAtSameLocation(x1, x2, y1, y2, shearFields) == null)
            {
                shearFields.Add(new APIShearFieldModel() { X1 = x1, X2 = x2, Y1 = y1, Y2 = y2 });
                APIMessages += $"Shear field at x1 = {x1}m, x2 = {x2}m, y1 = {y1}m and y2 = {y2}m is added to {groupName}." + "\n";
            }
        }

        /// <summary>
        /// An empty string means no value given (a free reaction or an automatically chosen value).
        /// </summary>
        private static double parseOrNaN(string value)
        {
            // null or empty gives NaN. Otherwise double.Parse uses the current culture, so whether
            // "0.5" or "0,5" is accepted depends on the thread's settings, and text that cannot be
            // parsed throws FormatException.
            return string.IsNullOrEmpty(value) ? double.NaN : double.Parse(value);
        }

        #endregion Private methods

        /// <summary>
        /// Everything SaveFile writes and LoadAPIModel reads back.
        /// </summary>
        private class ModelState
        {
            /// <summary>
            /// No naming policy is set, so these property names are the JSON keys in the saved
            /// file, and renaming one changes the file format.
            /// </summary>
            public List<double> XCoordinates { get; set; } = new();
            public List<double> YCoordinates { get; set; } = new();
            public List<APILoadCombinationModel> LoadCombinations { get; set; } = new();
            public List<APIStringerModel> Stringers { get; set; } = new();
            public List<APIOpeningModel> Openings { get; set; } = new();
            public List<APINodeSupportModel> NodeSupports { get; set; } = new();
            public List<APIStringerSupportModel> StringerSupports { get; set; } = new();
            public List<APIShearFieldLimitGroupModel> ShearFieldLimitGroups { get; set; } = new();
            public List<APIStringerReinforcementGroupModel> StringerReinforcementGroups { get; set; } = new();
            public List<APIShearReinforcementGroupModel> ShearReinforcementGroups { get; set; } = new();
            /// <summary>
            /// Results are stored with the inputs, so a loaded file brings back its results and
            /// SaveFile writes them out again.
            /// </summary>
            public List<APINodeReactionModel> NodeReactions { get; set; } = new();
            public List<APIStringerReactionModel> StringerReactions { get; set; } = new();
            public List<APIStringerForceModel> StringerForces { get; set; } = new();
            public List<APIShearFieldResultModel> ShearFieldResults { get; set; } = new();
        }
    }
}
