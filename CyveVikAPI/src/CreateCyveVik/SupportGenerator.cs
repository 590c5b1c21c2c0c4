/*
 * Creates and updates node and stringer supports in lists the caller owns, and attaches custom
 * reactions to them per load combination. Each public method returns a newline-separated log of
 * what changed. AddNodeSupport and AddStringerSupport first find or create the support and set its
 * fixity, then hand off to an insertCustomReactions overload, which replaces any reaction already
 * stored for the same combination. A NaN reaction means none was given, and a combination name
 * that matches no listed combination skips the reaction step entirely. The AddZeros methods fill
 * in F = 0 for each missing combination, so combinations added afterwards get no zero until those
 * methods are called again.
 */
using CyveVikAPI.Models;
using System;
using System.Collections.Generic;

namespace CyveVikAPI.CreateCyveVik
{
    public class SupportGenerator
    {
        public string AddNodeSupport(bool fxFixed, bool fyFixed, double x, double y, List<APILoadCombinationModel> currentLoadCombinations, List<APINodeSupportModel> currentNodeSupports, double fxReaction = double.NaN, double fyReaction = double.NaN, string loadCombinationName = "")
        {
            string returnString = "";
            // A support fixed in neither direction is rejected before any lookup, so the list is
            // left untouched when this throws.
            if (fxFixed || fyFixed)
            {
                // Matches an existing support by exact double equality on both coordinates, so x =
                // 1.0 and x = 1.0000001 give two separate supports.
                APINodeSupportModel model = currentNodeSupports.Find(item => item.X == x && item.Y == y);
                if (model == null)
                {
                    APINodeSupportModel nodeSupportModel = createNodeSupportModel(x, y, fxFixed, fyFixed);
                    currentNodeSupports.Add(nodeSupportModel);
                    returnString += $"Node Support at x = {nodeSupportModel.X}m and y = {nodeSupportModel.Y} is added." + "\n";


                    // If insertCustomReactions throws here, the new support stays in the list even
                    // though the call fails.
                    returnString += insertCustomReactions(currentLoadCombinations, nodeSupportModel, fxReaction, fyReaction, loadCombinationName);
                }
                else
                {
                    // Both flags are overwritten together, but only when at least one differs, so
                    // the change message appears only on a real change.
                    if (model.FxFixed != fxFixed || model.FyFixed != fyFixed)
                    {
                        model.FxFixed = fxFixed;
                        model.FyFixed = fyFixed;

                        returnString += $"Node Support at x = {model.X}m and y = {model.Y} is changed -> fxFixed = {fxFixed} and fyFixed = {fyFixed}." + "\n";
                    }

                    // Runs after the flags are updated, so the fixity checks see the new state.
                    // For example, an existing support with FxFixed false, called with fxFixed
                    // true and fxReaction 5, gets the reaction instead of throwing.
                    returnString += insertCustomReactions(currentLoadCombinations, model, fxReaction, fyReaction, loadCombinationName);
                }
            }
            else
            {
                throw new Exception("At least one direction must be fixed.");
            }

            return returnString;
        }

        public string AddStringerSupport(double x1, double x2, double y1, double y2, List<APILoadCombinationModel> currentLoadCombinations, List<APIStringerSupportModel> currentStringerSupports, double reaction = double.NaN, string loadCombinationName = "")
        {
            string returnString = "";

            // Lookup is delegated to Helpers; the support it returns may hold endpoint values that
            // differ from the arguments, which the branch below handles.
            APIStringerSupportModel model = Helpers.findStringerModelAtSameLocation(x1, x2, y1, y2, currentStringerSupports);

            if (model == null)
            {
                APIStringerSupportModel stringerSupportModel = createStringerSupportModel(x1, x2, y1, y2);
                currentStringerSupports.Add(stringerSupportModel);

                returnString += $"Stringer Support at x1 = {stringerSupportModel.X1}m, x2 = {stringerSupportModel.X2}m, y1 = {stringerSupportModel.Y1}m and y2 = {stringerSupportModel.Y2}m is added." + "\n";

                returnString += insertCustomReactions(currentLoadCombinations, stringerSupportModel, reaction, loadCombinationName);
            }
            else
            {
                // A found support is rewritten when it is not fixed or any stored endpoint differs
                // from the arguments. Either way it ends up Fixed with exactly the given
                // endpoints.
                if (!model.Fixed || model.X1 != x1 || model.X2 != x2 || model.Y1 != y1 || model.Y2 != y2)
                {
                    // Logged before the overwrite, so the message lists the old endpoints followed
                    // by the new ones.
                    returnString += $"Stringer Support at x1 = {model.X1}m, x2 = {model.X2}m, y1 = {model.Y1}m and y2 = {model.Y2}m is changed -> " + "\n";

                    model.Fixed = true;
                    model.X1 = x1;
                    model.X2 = x2;
                    model.Y1 = y1;
                    model.Y2 = y2;

                    returnString += $"x1 = {x1}m, x2 = {x2}m, y1 = {y1}m, y2 = {y2}m and fixed = {true}." + "\n";
                }


                returnString += insertCustomReactions(currentLoadCombinations, model, reaction, loadCombinationName);
            }

            return returnString;
        }

        private APIStringerSupportModel createStringerSupportModel(double x1, double x2, double y1, double y2)
        {
            return new APIStringerSupportModel()
            {
                X1 = x1,
                X2 = x2,
                Y1 = y1,
                Y2 = y2,
                Fixed = true
            };
        }

        private APINodeSupportModel createNodeSupportModel(double x, double y, bool fxFixed, bool fyFixed)
        {
            return new APINodeSupportModel()
            {
                X = x,
                Y = y,
                FxFixed = fxFixed,
                FyFixed = fyFixed
            };
        }

        /// <summary>
        /// Used for both Fx and Fy and for stringer reactions.
        /// </summary>
        private APICustomReactionModel createCustomReactionModel(string loadCombinationName, double reaction)
        {
            return new APICustomReactionModel()
            {
                LoadCombinationName = loadCombinationName,
                F = reaction
            };
        }


        /// <summary>
        /// Does nothing and returns empty text unless a load combination with exactly this name
        /// exists, so an unknown name silently skips both reactions rather than throwing.
        /// </summary>
        private string insertCustomReactions(List<APILoadCombinationModel> currentLoadCombinations, APINodeSupportModel nodeSupport, double fxReaction, double fyReaction, string loadCombinationName)
        {
            string returnString = "";

            if (currentLoadCombinations.Find(item => item.Name == loadCombinationName) != null)
            {
                // NaN is the marker for a reaction that was not given, so each direction is
                // handled on its own. A direction that is given but not fixed throws, and the fx
                // check runs before fy is touched.
                if (!double.IsNaN(fxReaction))
                {
                    if (nodeSupport.FxFixed)
                    {
                        APICustomReactionModel newCustomFxReaction = createCustomReactionModel(loadCombinationName, fxReaction);

                        // Removing first keeps at most one reaction per combination in this list.
                        // The removal message ends in "- New " so it runs into the add message,
                        // e.g. "...of F = 3 is removed - New Reaction for load combination = A of
                        // F = 5N is added."
                        returnString += removeOldCustomReaction(nodeSupport.CustomFxReactions, loadCombinationName);
                        returnString += addNewCustomReaction(nodeSupport.CustomFxReactions, newCustomFxReaction);
                    }
                    else
                    {
                        throw new Exception("Node Support must be fixed in fx to insert reaction.");
                    }
                }

                if (!double.IsNaN(fyReaction))
                {
                    if (nodeSupport.FyFixed)
                    {
                        APICustomReactionModel newCustomFyReaction = createCustomReactionModel(loadCombinationName, fyReaction);

                        returnString += removeOldCustomReaction(nodeSupport.CustomFyReactions, loadCombinationName);
                        returnString += addNewCustomReaction(nodeSupport.CustomFyReactions, newCustomFyReaction);
                    }
                    else
                    {
                        throw new Exception("Node Support must be fixed in fy to insert reaction.");
                    }
                }
            }


            return returnString;
        }

        /// <summary>
        /// Stringer counterpart with a single reaction list; it keeps the same name check, NaN skip
        /// and remove-then-add order.
        /// </summary>
        private string insertCustomReactions(List<APILoadCombinationModel> currentLoadCombinations, APIStringerSupportModel stringerSupport, double reaction, string loadCombinationName)
        {
            string returnString = "";

            if (currentLoadCombinations.Find(item => item.Name == loadCombinationName) != null)
            {
                if (!double.IsNaN(reaction))
                {
                    if (stringerSupport.Fixed)
                    {
                        APICustomReactionModel newCustomReaction = createCustomReactionModel(loadCombinationName, reaction);

                        returnString += removeOldCustomReaction(stringerSupport.CustomReactions, loadCombinationName);
                        returnString += addNewCustomReaction(stringerSupport.CustomReactions, newCustomReaction);
                    }
                    else
                    {
                        throw new Exception("Stringer Support must be fixed to insert reaction.");
                    }
                }
            }


            return returnString;
        }

        /// <summary>
        /// Fx and Fy are padded independently. With combinations A, B and C and a support holding
        /// only an Fx reaction for A, Fx gains zeros for B and C, while the empty Fy list stays
        /// empty.
        /// </summary>
        public string AddZerosToNodeSupports(List<APILoadCombinationModel> currentLoadCombinations, List<APINodeSupportModel> currentNodeSupports)
        {
            string returnString = "";

            foreach (var nodeSupport in currentNodeSupports)
            {

                // A direction with no custom reaction is skipped, so padding never fills a
                // reaction list that starts empty.
                if (nodeSupport.CustomFxReactions.Count > 0)
                {
                    foreach (var loadcombination in currentLoadCombinations)
                    {
                        if (nodeSupport.CustomFxReactions.Find(item => item.LoadCombinationName == loadcombination.Name) == null)
                        {
                            nodeSupport.CustomFxReactions.Add(new APICustomReactionModel() { F = 0, LoadCombinationName = loadcombination.Name });

                            returnString += $"Added custom reaction Fx = 0 for loadcombination = {loadcombination.Name} to Node support at x = {nodeSupport.X}m, y = {nodeSupport.Y}m" + "\n";
                        }
                    }
                }

                if (nodeSupport.CustomFyReactions.Count > 0)
                {
                    foreach (var loadcombination in currentLoadCombinations)
                    {
                        if (nodeSupport.CustomFyReactions.Find(item => item.LoadCombinationName == loadcombination.Name) == null)
                        {
                            nodeSupport.CustomFyReactions.Add(new APICustomReactionModel() { F = 0, LoadCombinationName = loadcombination.Name });

                            returnString += $"Added custom reaction Fy = 0 for loadcombination = {loadcombination.Name} to Node support at x = {nodeSupport.X}m, y = {nodeSupport.Y}m" + "\n";
                        }
                    }
                }
            }

            return returnString;
        }

        /// <summary>
        /// Same padding for the single reaction list of each stringer support. Existing values are
        /// never overwritten; only missing combinations are added with F = 0.
        /// </summary>
        public string AddZerosCustomReactionsToStringerSupports(List<APILoadCombinationModel> currentLoadCombinations, List<APIStringerSupportModel> currentStringerSupports)
        {
            string returnString = "";

            foreach (var stringerSupport in currentStringerSupports)
            {
                if (stringerSupport.CustomReactions.Count > 0)
                {
                    foreach (var loadcombination in currentLoadCombinations)
                    {
                        if (stringerSupport.CustomReactions.Find(item => item.LoadCombinationName == loadcombination.Name) == null)
                        {
                            stringerSupport.CustomReactions.Add(new APICustomReactionModel() { F = 0, LoadCombinationName = loadcombination.Name });

                            returnString += $"Added custom reaction F = 0 for loadcombination = {loadcombination.Name} to Stringer support at x1 = {stringerSupport.X1}m, x2 = {stringerSupport.X2}m, y1 = {stringerSupport.Y1}m, y2 = {stringerSupport.Y2}" + "\n";
                        }
                    }
                }
            }

            return returnString;
        }

        /// <summary>
        /// Removes only the first reaction with this name and returns empty text when none is
        /// found.
        /// </summary>
        private string removeOldCustomReaction(List<APICustomReactionModel> customReactions, string loadCombinationName)
        {
            string returnString = "";

            var customReaction = customReactions.Find(item => item.LoadCombinationName == loadCombinationName);
            if (customReaction != null)
            {
                customReactions.Remove(customReaction);

                returnString += $"Old reaction for load combination = {customReaction.LoadCombinationName} of F = {customReaction.F} is removed - New ";
            }

            return returnString;
        }

        /// <summary>
        /// Appends without checking for duplicates, so callers remove any old entry for the same
        /// combination first.
        /// </summary>
        private string addNewCustomReaction(List<APICustomReactionModel> customReactions, APICustomReactionModel customReaction)
        {
            string returnString = "";

            customReactions.Add(customReaction);

            returnString += $"Reaction for load combination = {customReaction.LoadCombinationName} of F = {customReaction.F}N is added." + "\n";

            return returnString;
        }
    }
}
