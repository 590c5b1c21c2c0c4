using CyveVikAPI.Models;
using CyveVikAPI.Models.Reinforcement;
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace CyveVikAPI.COMVisibleInterfaces
{
    /// <summary>
    /// Main COM entry interface; the GUID and member order must stay stable for spreadsheet clients
    /// that are already bound to it.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("F3387CA7-2758-44A7-A636-ADC3E3398695")]
    public interface IVisible_Methods
    {
        //Properties
        double[] xCoordinatesArr { get; } //It is prettier to return an array instead of list, since accessing an array from excel gives x and y direction -> This is annoying ;) 
        double[] yCoordinatesArr { get; } //It is prettier to return an array instead of list, since accessing an array from excel gives x and y direction -> This is annoying ;)
        APILoadCombinationModel[] LoadCombinationsArr { get; } //It is prettier to return an array instead of list, since accessing an array from excel gives x and y direction -> This is annoying ;)
        APIStringerModel[] StringersArr { get; } //It is prettier to return an array instead of list, since accessing an array from excel gives x and y direction -> This is annoying ;)
        APIOpeningModel[] OpeningsArr { get; } //It is prettier to return an array instead of list, since accessing an array from excel gives x and y direction -> This is annoying ;)
        APINodeSupportModel[] NodeSupportsArr { get; } //It is prettier to return an array instead of list, since accessing an array from excel gives x and y direction -> This is annoying ;)
        APIStringerSupportModel[] StringerSupportsArr { get; } //It is prettier to return an array instead of list, since accessing an array from excel gives x and y direction -> This is annoying ;)
        APIShearFieldLimitGroupModel[] ShearFieldLimitGroupsArr { get; } //It is prettier to return an array instead of list, since accessing an array from excel gives x and y direction -> This is annoying ;)

        /// <summary>
        /// Accumulated log text of the changes made through the API calls.
        /// </summary>
        string APIMessages { get; }

        /// <summary>
        /// Result arrays are filled by a calculation and read back after it.
        /// </summary>
        APINodeReactionModel[] NodeReactionsArr { get; }
        APIStringerReactionModel[] StringerReactionsArr { get; }
        APIStringerForceModel[] StringerForcesArr { get; }
        APIShearFieldResultModel[] ShearFieldResultsArr { get; }

        APIStringerReinforcementGroupModel[] StringerReinforcementGroupArr { get; }
        APIShearReinforcementGroupModel[] ShearReinforcementGroupArr { get; } //It is prettier to return an array instead of list, since accessing an array from excel gives x and y direction -> This is annoying ;)



        //Public functions
        /// <summary>
        /// Open an already made model
        /// </summary>
        /// <param name="filePath"></param>
        void OpenModel(string filePath = "");

        /// <summary>
        /// Load a API-model from a wanted json file
        /// </summary>
        /// <param name="savedFilePath"></param>
        void LoadAPIModel(string savedFilePath = "");

        /// <summary>
        /// Add coordinate for node placement example: x = 0
        /// </summary>
        /// <param name="xCoordinate"></param>
        void AddXCoordinate(double xCoordinate);

        /// <summary>
        /// Add coordinate for node placement example: y = 0
        /// </summary>
        /// <param name="yCoordinate"></param>
        void AddYCoordinate(double yCoordinate);

        /// <summary>
        /// Add load combination to be used for modelling
        /// </summary>
        /// <param name="name">Name of the load combination</param>
        void AddLoadCombination(string name);

        /// <summary>
        /// Add a node load to a given node
        /// </summary>
        /// <param name="loadCombinationName">Name of the active load combination</param>
        /// <param name="xCoordinate">The node x-coordinate - Must be a valid node containing x/y-coordinate combination</param>
        /// <param name="yCoordinate">The node y-coordinate - Must be a valid node containing x/y-coordinate combination</param>
        /// <param name="fx">Compression force (-)/tensile force (+) in N/mm</param>
        /// <param name="fy">Applied shear flow in N/mm</param>
        /// <param name="replaceLoad">Tell if new load created should overwrite old - Other way: Old load will be added to new</param>
        void AddNodeLoad(string loadCombinationName, double xCoordinate, double yCoordinate, double fx, double fy, bool replaceLoad = false);

        /// <summary>
        /// Add a stringer load to a given stringer
        /// </summary>
        /// <param name="loadCombinationName">Name of the active load combination</param>
        /// <param name="x1">x-coordinate for the stringer start point - Including defining valid stringer</param>
        /// <param name="x2">x-coordinate for the stringer end point - Including defining valid stringer</param>
        /// <param name="y1">y-coordinate for the stringer start point - Including defining valid stringer</param>
        /// <param name="y2">y-coordinate for the stringer end point - Including defining valid stringer</param>
        /// <param name="f">Applied shear flow in N/mm</param>
        void AddStringerLoad(string loadCombinationName, double x1, double x2, double y1, double y2, double f);

        /// <summary>
        /// Add a compression only Stringer to a defined stringer placement
        /// </summary>
        /// <param name="x1">x-coordinate for the stringer start point - Including defining valid stringer</param>
        /// <param name="x2">x-coordinate for the stringer end point - Including defining valid stringer</param>
        /// <param name="y1">y-coordinate for the stringer start point - Including defining valid stringer</param>
        /// <param name="y2">y-coordinate for the stringer end point - Including defining valid stringer</param>
        void AddCompressionOnlyStringer(double x1, double x2, double y1, double y2);

        /// <summary>
        /// Add a inactive Stringer to a defined stringer placement
        /// </summary>
        /// <param name="x1">x-coordinate for the stringer start point - Including defining valid stringer</param>
        /// <param name="x2">x-coordinate for the stringer end point - Including defining valid stringer</param>
        /// <param name="y1">y-coordinate for the stringer start point - Including defining valid stringer</param>
        /// <param name="y2">y-coordinate for the stringer end point - Including defining valid stringer</param>
        void AddInactiveStringer(double x1, double x2, double y1, double y2);

        /// <summary>
        /// Add a opening to a defined stringer placement
        /// </summary>
        /// <param name="removeInternalStringers">Remove stringers within the opening</param>
        /// <param name="x1">x-coordinate for the stringer start point - Including defining valid stringer</param>
        /// <param name="x2">x-coordinate for the stringer end point - Including defining valid stringer</param>
        /// <param name="y1">y-coordinate for the stringer start point - Including defining valid stringer</param>
        /// <param name="y2">y-coordinate for the stringer end point - Including defining valid stringer</param>
        void AddOpening(bool removeInternalStringers, double x1, double x2, double y1, double y2);

        /// <summary>
        /// Reactions are strings so that a spreadsheet can pass an empty cell to mean "no
        /// prescribed reaction", which the generator receives as NaN; reactions are applied only
        /// when the combination name already exists.
        /// </summary>
        void AddNodeSupport(bool fxFixed, bool fyFixed, double x, double y, string fxReaction = "", string fyReaction = "", string loadCombinationName = "");
        /// <summary>
        /// An empty reaction string means no prescribed reaction; a support added here is always
        /// fixed.
        /// </summary>
        void AddStringerSupport(double x1, double x2, double y1, double y2, string reaction = "", string loadCombinationName = "");


        /// <summary>
        /// An empty shearLimit string leaves the limit unset; groupNo selects the group that fields
        /// join.
        /// </summary>
        void AddShearFieldLimitGroup(string shearLimit = "", int groupNo = 1);
        /// <summary>
        /// The field is matched by its corner coordinates and added to the group numbered groupNo.
        /// </summary>
        void AddShearFieldToLimitGroup(double x1, double x2, double y1, double y2, int groupNo = 1);

        /// <summary>
        /// Diameters and spacings are strings so an empty cell can mean an automatically chosen
        /// value, reported through the Auto flags of the group.
        /// </summary>
        void AddShearReinforcementGroup(int n, string øx, string sx, string øy, string sy, int groupNo = 1);
        void AddShearFieldToReinforcementGroup(double x1, double x2, double y1, double y2, int groupNo = 1);

        /// <summary>
        /// An empty n or ø leaves that value to be chosen automatically, reported through AutoN and
        /// AutoØ.
        /// </summary>
        void AddStringerReinforcementGroup(string n, string ø, int groupNo = 1);
        /// <summary>
        /// The stringer is matched by its end coordinates and added to the group numbered groupNo.
        /// </summary>
        void AddStringerToReinforcementGroup(double x1, double x2, double y1, double y2, int groupNo = 1);

        /// <summary>
        /// Clear all x-coordinates from model
        /// </summary>
        void ClearXCoordinates();

        /// <summary>
        /// Clear all y-coordinates from model
        /// </summary>
        void ClearYCoordinates();

        /// <summary>
        /// Clear all load combinations from model
        /// </summary>
        void ClearLoadCombinations();

        /// <summary>
        /// Clear all compression only stringers from model
        /// </summary>
        void ClearCompressionOnlyStringers();

        /// <summary>
        /// Clear all inactive stringers from model
        /// </summary>
        void ClearInactiveStringers();

        /// <summary>
        /// Clear all openings from model
        /// </summary>
        void ClearOpenings();

        /// <summary>
        /// Clear all node supports from model
        /// </summary>
        void ClearNodeSupports();

        /// <summary>
        /// Clear all Stringer supports from model
        /// </summary>
        void ClearStringerSupports();

        /// <summary>
        /// Clear all Shear field limit groups from model
        /// </summary>
        void ClearShearFieldLimitGroups();

        /// <summary>
        /// Clear all shear reinforcement from model
        /// </summary>
        void ClearShearReinforcement();

        /// <summary>
        /// Clear all stringer reinforcement from model
        /// </summary>
        void ClearStringerReinforcement();
    }
}
