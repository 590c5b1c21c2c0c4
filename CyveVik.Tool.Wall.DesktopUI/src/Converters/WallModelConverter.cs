/*
 * Turns the app's V2 wall into the library's wall model, runs reaction calculations on it and maps
 * the library output back into WallResult objects, or exports the wall to a CyveVik API file and
 * opens it. Each static entry point builds a new converter around one wall and the LicenseService
 * instance, and each private path starts with a license check. Load combinations are first mapped
 * into LoadCombinationDictionary, which every load conversion and result lookup reads, so that
 * step must come before ConvertToWall. The export path calculates first, then rebuilds the wall
 * with the computed anchorage forces, uniform reactions and stringer reactions added as loads, and
 * with anchorage X positions added to the stringer X values. Several force components change sign
 * between the two models, as noted at each conversion.
 */
using System.IO;
using Microsoft.Win32;
using CyveVik.Tool.Wall.DesktopUI.Enums;
using CyveVik.Tool.Wall.DesktopUI.Exceptions;
using CyveVik.Tool.Wall.DesktopUI.Models.Results;
using CyveVik.Tool.Wall.DesktopUI.Services;
using CyveVik.Tool.Wall.Library.Models;
using CyveVikAPI;

namespace CyveVik.Tool.Wall.DesktopUI.Converters
{

    // converts between new and old model
    internal class WallModelConverter
    {
        /// <summary>
        /// License source read by CheckLicense before any conversion work.
        /// </summary>
        private readonly LicenseService _licenseService;
        /// <summary>
        /// Maps each V2 load combination to the library combination built from its name.
        /// ConvertLoadCombinations fills it, and every load conversion and ConvertToResult reads
        /// it. Adding a key that is already present throws, so the map can be filled only once per
        /// converter when the wall has any combinations.
        /// </summary>
        private Dictionary<Models.V2.LoadCombination, LoadCombination> LoadCombinationDictionary { get; } = new Dictionary<Models.V2.LoadCombination, LoadCombination>();

        /// <summary>
        /// Being private, instances come only from the static entry points, each of which builds a
        /// new one, so the dictionary starts empty for every run.
        /// </summary>
        private WallModelConverter(Models.V2.Wall wall, LicenseService licenseService)
        {
            Wall = wall;
            _licenseService = licenseService;
        }
        private Models.V2.Wall Wall { get; set; }

        // call to convert Wall
        internal static WallResult Calculate(Models.V2.Wall wall)
        {
            var converter = new WallModelConverter(wall, LicenseService.GetInstance());
            return converter.Calculate();
        }
        /// <summary>
        /// Skips the reaction step, so the result holds stringer geometry but no load combination
        /// entries.
        /// </summary>
        internal static WallResult CalculateStringersOnly(Models.V2.Wall wall)
        {
            var converter = new WallModelConverter(wall, LicenseService.GetInstance());
            return converter.CalculateStringersOnly();
        }


        // call to convert with CyveVik
        internal static void ConvertAndOpenToCyveVik(Models.V2.Wall wall, string fileName)
        {
            // The export runs a full calculation before saving, so the written file includes the
            // computed reactions.
            var converter = new WallModelConverter(wall, LicenseService.GetInstance());
            converter.ConvertAndOpen(fileName);
        }


        #region Calculate Wall

        private WallResult Calculate()
        {
            CheckLicense(exportToCyveVik: false);

            // Must run before ConvertToWall, because every load conversion looks up its library
            // combination here and GetLoadCombination throws when one is missing.
            ConvertLoadCombinations();

            var tempWall = ConvertToWall();
            var reactions = new List<WallReactions>();
            // When reactions are off the list stays empty, and ConvertToResult then adds no load
            // combination results.
            if (Wall.CalculateReaction)
            {
                foreach (var combination in tempWall.LoadCombinations)
                {
                    // One WallReactions entry per library combination. The right anchorage sits at
                    // the wall end minus XDistanceRightAnchorage. The end X is Wall.Width (see
                    // ConvertToWallGeometry), so a wall 10 wide with a right distance of 0.5 puts
                    // it at 9.5.
                    reactions.Add(Library.Calculators.Reactions.ReactionsCalculator.Calculate(tempWall, combination, Wall.MaxCompression, Wall.XDistanceLeftAnchorage, tempWall.WallGeometry.CoordinateEnd.X - Wall.XDistanceRightAnchorage));
                }
            }


            return ConvertToResult(tempWall, reactions);
        }
        private WallResult CalculateStringersOnly()
        {
            CheckLicense(exportToCyveVik: false);

            ConvertLoadCombinations();

            var tempWall = ConvertToWall();
            return ConvertToResult(tempWall, new List<WallReactions>());
        }
        #endregion Calculate Wall
        #region Convert and Save
        private void ConvertAndOpen(string fileName)
        {
            // Requires export rights here. The inner Calculate checks the calculate right again
            // with export set to false.
            CheckLicense(exportToCyveVik: true);

            var tempModel = ConvertCyveVik();
            SaveAs(tempModel, fileName);
        }
        private CyveVikModel ConvertCyveVik()
        {
            // Calculate fills the dictionary and computes reactions. Its result is fed back into
            // ConvertToWall, which reuses that dictionary, so the exported model carries the
            // reactions as loads and has stringers at the anchorage X positions.
            var tempWall = ConvertToWall(Calculate());
            return tempWall.ConvertToCyveVikAPIModel();
        }
        #endregion Convert and Save

        // Convert output of Cyvevik to WallReults
        private WallResult ConvertToResult(Library.Models.Wall wall, List<WallReactions> reactions)
        {
            var loadCombinationResults = new List<LoadCombinationResult>();
            // Stringer geometry
            var stringerResult = ConvertStringers(wall, reactions);
            foreach (var item in Wall.LoadCombinations)
            {
                // A combination not mapped by ConvertLoadCombinations throws a plain Exception
                // with no message.
                if (!LoadCombinationDictionary.TryGetValue(item, out LoadCombination? loadCombination)) throw new Exception();
                // WallReactions has no combination of its own, so it is matched by the combination
                // on the first element of its uniform, stringer or anchorage list, tried in that
                // order. An entry whose three lists are all empty or null never matches.
                var reaction = reactions.Find(wallReactions =>
                    (wallReactions.UniformReactions?.Any() == true && wallReactions.UniformReactions.First()?.LoadCombination == loadCombination) ||
                    (wallReactions.StringerReactions?.Any() == true && wallReactions.StringerReactions.First()?.LoadCombination == loadCombination) ||
                    (wallReactions.AnchorageForces?.Any() == true && wallReactions.AnchorageForces.First()?.LoadCombination == loadCombination)
                    );
                // Combinations with no matching reactions, such as every combination when
                // reactions were not calculated, are left out of the result rather than added
                // empty.
                if (reaction == null) continue;
                var uniformReactions = Convert(reaction.UniformReactions);
                var stringerReactions = Convert(reaction.StringerReactions);
                var anchorageReactions = Convert(reaction.AnchorageForces);

                loadCombinationResults.Add(new LoadCombinationResult(item, uniformReactions, stringerReactions, anchorageReactions));
            }
            return new WallResult(loadCombinationResults, stringerResult);
        }
        #region Convert and Save
        private void SaveAs(CyveVikModel cyveVikModel, string fileName)
        {
            // Opens in the folder of the last saved file from StateService and offers the stringer
            // file extension, which is appended if the user leaves it off.
            var saveFileDialog1 = new SaveFileDialog
            {
                Filter = $"CyveVik API Compatible Files (*{DataAccessService.StringerFileExtension})|*{DataAccessService.StringerFileExtension}*",
                FileName = fileName,
                FilterIndex = 1,
                DefaultExt = DataAccessService.StringerFileExtension,
                AddExtension = true,
                RestoreDirectory = true,
                InitialDirectory = Path.GetDirectoryName(StateService.GetInstance().SavedFilePath)
            };

            // Cancelling the dialog saves and opens nothing, and raises no error.
            if (saveFileDialog1.ShowDialog() == true)
            {
                // The existence check that follows turns a save that wrote nothing into an
                // exception before any open is attempted.
                cyveVikModel.SaveFile(saveFileDialog1.FileName);
                if (!File.Exists(saveFileDialog1.FileName)) throw new Exception("Failed to save file");
                OpenModelFromFile(saveFileDialog1.FileName);
            }
        }
        private void OpenModelFromFile(string fileName)
        {
            // Opening through the shell launches whatever program the system associates with the
            // file's extension.
            if (File.Exists(fileName))
            {
                // Disposing releases only this handle; the started program keeps running.
                using var process = new System.Diagnostics.Process
                {
                    StartInfo = new System.Diagnostics.ProcessStartInfo(fileName) { UseShellExecute = true }
                };
                process.Start();
            }
            else
            {
                throw new Exception("Failed to open file");
            }
        }
        #endregion Convert and Save


        private List<Models.Results.Stringer> ConvertStringers(Library.Models.Wall wall, List<WallReactions> reactions)
        {
            var output = new List<Models.Results.Stringer>();

            // Collects the distinct anchorage X positions across all combinations, so stringers
            // are also placed at each anchorage. With no reactions the sequence is empty.
            var xValues = reactions.SelectMany(item => item.AnchorageForces?.Select(anchorageForce => anchorageForce.Coordinate.X) ?? new List<double>()).OfType<double>().Distinct();
            var stringers = wall.GetStringers(wall.GetStringerXValues(xValues), wall.GetStringerYValues(null));

            // Only active stringers are reported, each with both end coordinates.
            foreach (var item in stringers.Where(item => item.Active))
            {
                output.Add(new Models.Results.Stringer(item.Coordinate1.X, item.Coordinate2.X, item.Coordinate1.Y, item.Coordinate2.Y));
            }
            return output;
        }
        private List<Models.Results.AnchorageForceReaction> Convert(IEnumerable<PointLoad> anchorage)
        {
            var output = new List<Models.Results.AnchorageForceReaction>();
            // A null anchorage list yields an empty list. The uniform and stringer overloads below
            // enumerate their input directly.
            if (anchorage != null)
            {
                foreach (var item in anchorage)
                {
                    // The library's ForceFy sign is flipped for the result, and the Convert below flips it back.
                    // A Fy of -12 becomes 12 here and returns as -12.
                    output.Add(new Models.Results.AnchorageForceReaction(item.Coordinate.X, item.Coordinate.Y, -item.ForceFy));
                }
            }
            return output;
        }
        private PointLoad? Convert(Models.V2.LoadCombination combination, Models.Results.AnchorageForceReaction anchorage)
        {
            // The lookup's return value is ignored. A missing combination leaves load null, and
            // the method then returns null instead of throwing as GetLoadCombination would.
            LoadCombinationDictionary.TryGetValue(combination, out LoadCombination? load);
            if (anchorage != null && load != null)
            {
                // The rebuilt point load has zero Fx, and its Y comes from the result rather than
                // from Wall.Height.
                return new PointLoad(load, new Coordinate(anchorage.X, anchorage.Y), 0, -anchorage.Force);
            }
            else return null;
        }
        /// <summary>
        /// Reaction forces are negated into the result sign, so a library force of 3 is stored as
        /// -3. Only the X ends and the force are set.
        /// </summary>
        private List<Models.Results.Reaction> Convert(IEnumerable<UniformLoad> uniformLoads)
        {
            var output = new List<Models.Results.Reaction>();
            foreach (var item in uniformLoads)
            {
                output.Add(new Models.Results.Reaction()
                {
                    X2 = item.CoordinateEnd.X,
                    X1 = item.CoordinateStart.X,
                    Force = -item.Force
                });
            }
            return output;
        }
        /// <summary>
        /// Stringer reaction forces keep their library sign, unlike uniform and anchorage values.
        /// </summary>
        private List<StringerReaction> Convert(IEnumerable<StringerLoad> stringerLoad)
        {
            var output = new List<StringerReaction>();
            foreach (var item in stringerLoad)
            {
                output.Add(new StringerReaction()
                {
                    X2 = item.CoordinateEnd.X,
                    X1 = item.CoordinateStart.X,
                    Force = item.Force
                });
            }
            return output;
        }

        #region Models
        // V2 to Cyvevik

        #region Wall
        private Library.Models.Wall ConvertToWall(WallResult? result = null)
        {
            var wallGeometry = ConvertToWallGeometry();
            var openings = ConvertOpenings();
            var userXValues = Wall.StringerSettings.GetValidUserXValues(Wall);
            // Anchorage X positions from the result are merged with the user's stringer X values.
            // Distinct drops exact duplicates, so an anchorage at 2.0 and a user stringer at 2.0
            // give one value.
            var anchorageXValues = result?.LoadCombinations.SelectMany(item => item.AnchorageForces).Select(item => item.X).OfType<double>() ?? new List<double>();

            var stringerSettings = new StringerSettings(userXValues.Concat(anchorageXValues).Distinct().ToList(), Wall.StringerSettings.GetValidUserYValues(Wall).Distinct().ToList(), Wall.StringerSettings.XOpening, Wall.StringerSettings.YOpening, Wall.StringerSettings.XDistance, Wall.StringerSettings.YDistance);

            // Takes every mapped combination, so ConvertLoadCombinations must already have run.
            var loadCombinations = LoadCombinationDictionary.Values.ToList();

            var pointLoads = ConvertToPointLoad(Wall.LoadCombinations);
            var loadCasesWall = new Library.Models.Wall(wallGeometry, openings, loadCombinations, ConvertToUniformLoad(Wall.LoadCombinations), ConvertToStringers(Wall.LoadCombinations), pointLoads, stringerSettings);

            if (result != null)
            {
                // Result loads are appended after the user loads under the same library
                // combinations, so each combination carries both.
                loadCasesWall.PointLoads.AddRange(ConvertToPointLoad(result.LoadCombinations));
                loadCasesWall.UniformLoads.AddRange(ConvertToUniformLoad(result.LoadCombinations));
                loadCasesWall.StringerLoads.AddRange(ConvertToStringers(result.LoadCombinations));
            }
            return loadCasesWall;
        }

        private WallGeometry ConvertToWallGeometry()
        {
            // The wall spans from the origin to (Width, Height).
            return new WallGeometry(new Coordinate(0, 0), new Coordinate(Wall.Width, Wall.Height))
            {
                StringerDistanceFromBottom = Wall.StringerDistanceBottom,
                StringerDistanceFromLeft = Wall.StringerDistanceLeft,
                StringerDistanceFromRight = Wall.StringerDistanceRight,
                StringerDistanceFromTop = Wall.StringerDistanceTop
            };
        }
        private Opening Convert(Models.V2.Opening opening)
        {
            // The corners are ordered so the opening runs from lower-left to upper-right, whatever
            // order the user entered them in. X1 of 5 and X2 of 2 give an X range from 2 to 5.
            var min = Math.Min(opening.X1, opening.X2);
            var max = Math.Max(opening.X1, opening.X2);
            var minY = Math.Min(opening.Y1, opening.Y2);
            var maxY = Math.Max(opening.Y1, opening.Y2);

            return new Opening(new Coordinate(min, minY), new Coordinate(max, maxY))
            {
                StringerDistanceFromBottom = opening.StringerDistanceBottom,
                StringerDistanceFromLeft = opening.StringerDistanceLeft,
                StringerDistanceFromRight = opening.StringerDistanceRight,
                StringerDistanceFromTop = opening.StringerDistanceTop
            };
        }
        private List<Opening> ConvertOpenings()
        {
            var output = new List<Opening>();
            // Only openings the wall reports as valid are converted.
            Wall.GetValidOpenings().ForEach(item => output.Add(Convert(item)));
            return output;
        }

        #endregion Wall
        #region LoadCombination
        private void ConvertLoadCombinations()
        {
            // Each V2 combination becomes a new library combination that carries only its name.
            foreach (var item in Wall.LoadCombinations)
            {
                var result = Convert(item);
                // Dictionary.Add throws on a key already present, so a second call on the same
                // converter fails when the wall has combinations.
                LoadCombinationDictionary.Add(item, result);
            }
        }
        private LoadCombination Convert(Models.V2.LoadCombination loadCombination)
        {
            return new LoadCombination(loadCombination.Name);
        }
        private LoadCombination GetLoadCombination(Models.V2.LoadCombination loadCombination)
        {
            // Throws instead of returning null, so every user load must belong to a combination in
            // Wall.LoadCombinations.
            if (LoadCombinationDictionary.TryGetValue(loadCombination, out LoadCombination? loadCase)) return loadCase;
            throw new Exception("loadCombination is Missing from Dictionary");
        }
        #endregion LoadCombination
        #region PointLoad
        private PointLoad Convert(Models.V2.PointLoad pointLoad, Models.V2.LoadCombination loadCombination)
        {
            var loadCase = GetLoadCombination(loadCombination);
            // A missing Y puts the load on the top edge at Wall.Height. Fx passes through while Fy
            // is negated, so a user Fy of 5 becomes -5.
            return new PointLoad(loadCase, new Coordinate(pointLoad.X, pointLoad.Y ?? Wall.Height), pointLoad.ForceFx, -pointLoad.ForceFy);
        }
        private List<PointLoad> ConvertToPointLoad(IEnumerable<Models.V2.LoadCombination> loadCombinations)
        {
            var output = new List<PointLoad>();
            foreach (var item in loadCombinations)
            {
                item.GetValidPointLoads(Wall).ForEach(pointLoad => output.Add(Convert(pointLoad, item)));
            }
            return output;
        }
        private List<PointLoad> ConvertToPointLoad(IEnumerable<Models.Results.LoadCombinationResult> loadCombinations)
        {
            var output = new List<PointLoad>();
            foreach (var item in loadCombinations)
            {
                foreach (var anchorageForce in item.AnchorageForces)
                {
                    PointLoad? pointLoad = Convert(item.LoadCombination, anchorageForce);
                    if (pointLoad != null) output.Add(pointLoad);
                }
            }
            return output;
        }
        #endregion PointLoad
        #region UniformLoad

        private UniformLoad Convert(Models.V2.UniformLoad uniformLoad, Models.V2.LoadCombination loadCombination)
        {
            var loadCase = GetLoadCombination(loadCombination);
            double force = uniformLoad.Force;

            // Both ends share one Y, so distinct X ends mean the load runs along X. Only those
            // loads are negated, and a load with X1 equal to X2 keeps its sign. A force of 4 from
            // X 0 to 3 becomes -4.
            if(uniformLoad.X1 != uniformLoad.X2)
            {
                force = -force;
            }


            // A missing Y places both ends on the top edge at Wall.Height.
            return new UniformLoad(loadCase, new Coordinate(uniformLoad.X1, uniformLoad.Y ?? Wall.Height), new Coordinate(uniformLoad.X2, uniformLoad.Y ?? Wall.Height), force);
        }
        private UniformLoad Convert(Models.Results.Reaction reaction, Models.V2.LoadCombination loadCombination)
        {
            var loadCase = GetLoadCombination(loadCombination);
            double force = reaction.Force;
            // Uses the same X1 versus X2 rule as user uniform loads. ConvertToResult negated the
            // library force, so a stored -3 from X 0 to 2 comes back as 3, restoring the library
            // sign. A reaction with equal X ends stays negated.
            if (reaction.X1 != reaction.X2)
            {
                force = -force;
            }
            return new UniformLoad(loadCase, new Coordinate(reaction.X1, reaction.Y), new Coordinate(reaction.X2, reaction.Y), force);
        }
        private List<UniformLoad> ConvertToUniformLoad(IEnumerable<Models.Results.LoadCombinationResult> loadCombinations)
        {
            var output = new List<UniformLoad>();
            foreach (var item in loadCombinations)
            {
                item.Reactions.ToList().ForEach(reaction => output.Add(Convert(reaction, item.LoadCombination)));
            }
            return output;
        }

        private List<UniformLoad> ConvertToUniformLoad(IEnumerable<Models.V2.LoadCombination> loadCombinations)
        {
            var output = new List<UniformLoad>();
            foreach (var item in loadCombinations)
            {
                // Only uniform loads the combination reports as valid for this wall are included.
                item.GetValidUniformLoads(Wall).ForEach(uniformLoad => output.Add(Convert(uniformLoad, item)));
            }
            return output;
        }
        #endregion UniformLoad
        #region StringerLoad
        private StringerLoad Convert(Models.V2.StringerFxLoad stringerFxLoad, Models.V2.LoadCombination loadCombination)
        {
            var loadCase = GetLoadCombination(loadCombination);
            // Fx stringer loads run along X at a single Y from X1 to X2.
            return new StringerLoad(loadCase, new Coordinate(stringerFxLoad.X1, stringerFxLoad.Y), new Coordinate(stringerFxLoad.X2, stringerFxLoad.Y), stringerFxLoad.Force);
        }

        private StringerLoad Convert(Models.V2.StringerFyLoad stringerFyLoad, Models.V2.LoadCombination loadCombination)
        {
            var loadCase = GetLoadCombination(loadCombination);
            // The Fy force is negated while the Fx form above is passed through, matching the
            // sign flip on point load Fy.
            return new StringerLoad(loadCase, new Coordinate(stringerFyLoad.X, stringerFyLoad.Y1), new Coordinate(stringerFyLoad.X, stringerFyLoad.Y2), -stringerFyLoad.Force);
        }

        private StringerLoad Convert(Models.Results.StringerReaction stringerReaction, Models.V2.LoadCombination loadCombination)
        {
            var loadCase = GetLoadCombination(loadCombination);
            // Stringer reactions go back with the sign they had in the library output, since
            // neither direction flips them.
            return new StringerLoad(loadCase, new Coordinate(stringerReaction.X1, stringerReaction.Y), new Coordinate(stringerReaction.X2, stringerReaction.Y), stringerReaction.Force);
        }

        private List<StringerLoad> ConvertToStringers(IEnumerable<Models.V2.LoadCombination> loadCombinations)
        {
            var output = new List<StringerLoad>();
            foreach (var item in loadCombinations)
            {
                // For each combination, its Fx loads are added before its Fy loads.
                item.GetValidStringerFxLoads(Wall).ForEach(stringerFxLoad => output.Add(Convert(stringerFxLoad, item)));
                item.GetValidStringerFyLoads(Wall).ForEach(stringerFyLoad => output.Add(Convert(stringerFyLoad, item)));
            }
            return output;
        }

        private List<StringerLoad> ConvertToStringers(IEnumerable<Models.Results.LoadCombinationResult> loadCombinations)
        {
            var output = new List<StringerLoad>();
            foreach (var item in loadCombinations)
            {
                item.StringerReactions.ToList().ForEach(stringerReaction => output.Add(Convert(stringerReaction, item.LoadCombination)));
            }
            return output;
        }
        #endregion StringerLoad

        #endregion Model


        /// <summary>
        /// Checks run in order: sign-in, license present, calculate right, then export right only
        /// when requested. The fetched license, possibly null, is passed into each exception.
        /// </summary>
        private void CheckLicense(bool exportToCyveVik)
        {
            var license = _licenseService.GetLicense();
            // Sign-in is tested before the null check, so a signed-out user gets this message even
            // when no license exists.
            if (!_licenseService.SignedIn) throw new LicenseMissingException(license, "You are not signed in");
            if (license == null) throw new LicenseMissingException(license, "No license found");
            if (!license.IsAllowedToCalculate()) throw new LicenseMissingException(license, "You must update your license to calculate");
            if (exportToCyveVik && !license.IsAllowedToExportToCyveVik()) throw new LicenseMissingException(license, "You must update your license to Export to CyveVik");
        }

    }
}
