using CyveVikAPI;
using CyveVikAPI.COMVisibleInterfaces;
using CyveVikAPI.Enums;
using Xunit;

namespace CyveVikShearWall.Tests.Api
{
    public class CyveVikModelTests
    {
        private static CyveVikModel modelWithGrid()
        {
            var model = new CyveVikModel();
            model.AddXCoordinate(0);
            model.AddXCoordinate(2);
            model.AddYCoordinate(0);
            model.AddYCoordinate(3);
            model.AddLoadCombination("LC1");
            model.AddLoadCombination("LC2");
            return model;
        }

        [Fact]
        public void ModelBuiltThroughComInterface_SavedAndLoadedBack_IsEqual()
        {
            // Held as IVisible_Methods so every add below goes through the COM-visible interface;
            // it is cast back to the class only to call SaveFile.
            IVisible_Methods model = modelWithGrid();
            model.AddNodeLoad("LC1", 2, 3, 10, -20);
            model.AddStringerLoad("LC2", 0, 2, 3, 3, 5);
            model.AddInactiveStringer(0, 0, 0, 3);
            model.AddCompressionOnlyStringer(2, 2, 0, 3);
            model.AddOpening(false, 0, 2, 0, 3);
            model.AddNodeSupport(true, true, 0, 0, "5", "", "LC1");
            model.AddStringerSupport(0, 2, 0, 0);
            model.AddShearFieldLimitGroup();
            model.AddShearFieldToLimitGroup(0, 2, 0, 3);
            model.AddShearReinforcementGroup(2, "8", "", "", "150", 2);
            model.AddShearFieldToReinforcementGroup(2, 0, 3, 0, 2);
            model.AddStringerReinforcementGroup("", "12");
            model.AddStringerToReinforcementGroup(0, 2, 3, 3);

            var path = Path.GetTempFileName();
            var path2 = Path.GetTempFileName();
            try
            {
                ((CyveVikModel)model).SaveFile(path);

                var loaded = new CyveVikModel();
                // A coordinate the file does not hold; the check that x is still {0, 2} afterwards
                // shows that loading replaces the existing grid instead of merging into it.
                loaded.AddXCoordinate(99);
                loaded.LoadAPIModel(path);
                loaded.SaveFile(path2);

                // Saving the loaded model must give the very same text, so nothing is lost or
                // reordered on the way through the file.
                Assert.Equal(File.ReadAllText(path), File.ReadAllText(path2));
                Assert.Equal(new double[] { 0, 2 }, loaded.xCoordinatesArr);
                Assert.Equal(-20, loaded.LoadCombinationsArr[0].NodeLoadsArr[0].Fy);
                Assert.Equal(new[] { StringerType.Inactive, StringerType.CompressionOnly }, loaded.StringersArr.Select(item => item.StringerType));
                // Only LC1 was given a reaction, yet LC2 comes back with F = 0, so saving fills in
                // a zero reaction for each load combination that has none.
                Assert.Equal(new[] { ("LC1", 5.0), ("LC2", 0.0) }, loaded.NodeSupportsArr[0].CustomFxReactionsArr.Select(item => (item.LoadCombinationName, item.F)));
                Assert.Equal("", loaded.ShearFieldLimitGroupsArr[0].ShearLimitString);
                var shearGroup = loaded.ShearReinforcementGroupArr[0];
                // The empty strings given to AddShearReinforcementGroup are expected to come back
                // as a NaN spacing and an automatic diameter, while "8" keeps its diameter fixed.
                Assert.True(double.IsNaN(shearGroup.SpacingX) && shearGroup.AutoØY && !shearGroup.AutoØX);
                Assert.Equal(150, shearGroup.SpacingY);
                Assert.True(loaded.StringerReinforcementGroupArr[0].AutoN);
                Assert.Contains("Model is loaded", loaded.APIMessages);
            }
            finally
            {
                File.Delete(path);
                File.Delete(path2);
            }
        }

        [Fact]
        public void AddNodeLoad_SumsLoadsAtTheSameNode_OrReplacesThem()
        {
            var model = modelWithGrid();
            model.AddNodeLoad("LC1", 2, 3, 10, -20);
            // 2.000001 counts as the node at x = 2, so this load is added to the first: (10 + 5,
            // -20 - 5) gives (15, -25); the LC2 load goes to the second combination and leaves
            // this one with a single load.
            model.AddNodeLoad("LC1", 2.000001, 3, 5, -5);
            model.AddNodeLoad("LC2", 2, 3, 1, 1);

            var load = Assert.Single(model.LoadCombinationsArr[0].NodeLoadsArr);
            Assert.Equal((15.0, -25.0), (load.Fx, load.Fy));

            model.AddNodeLoad("LC1", 2, 3, 7, 0, replaceLoad: true);
            load = Assert.Single(model.LoadCombinationsArr[0].NodeLoadsArr);
            Assert.Equal((7.0, 0.0), (load.Fx, load.Fy));

            // LC3 was never added, so the load has no combination to go to and the call throws.
            Assert.Throws<Exception>(() => model.AddNodeLoad("LC3", 2, 3, 1, 1));
        }

        [Fact]
        public void Coordinates_RepeatIsIgnored_NodeLoadOffTheGridAddsIt()
        {
            var model = modelWithGrid();
            // 2.000004 is within the tolerance of the existing 2, so no new line is added.
            model.AddXCoordinate(2.000004);
            model.AddYCoordinate(3);
            Assert.Equal(new double[] { 0, 2 }, model.xCoordinatesArr);
            Assert.Equal(new double[] { 0, 3 }, model.yCoordinatesArr);

            model.AddNodeLoad("LC1", 1, 3, 0, -10);
            // A load off the grid adds its coordinate, appended at the end rather than sorted in,
            // giving {0, 2, 1}.
            Assert.Equal(new double[] { 0, 2, 1 }, model.xCoordinatesArr);
            Assert.Equal(new double[] { 0, 3 }, model.yCoordinatesArr);
        }

        [Fact]
        public void NodeSupport_FollowsTheSupportGeneratorRules()
        {
            var model = modelWithGrid();
            var error = Assert.Throws<Exception>(() => model.AddNodeSupport(true, false, 0, 0, "", "5", "LC1"));
            Assert.Contains("fixed in fy", error.Message);

            // LC9 is not a load combination of the model, so the support is still created but this
            // reaction is dropped.
            model.AddNodeSupport(true, false, 0, 0, "5", "", "LC9");
            Assert.Empty(Assert.Single(model.NodeSupportsArr).CustomFxReactionsArr);

            model.AddNodeSupport(true, false, 0, 0, "5", "", "LC1");
            // A second reaction for the same combination replaces the first and reports the
            // replacement in APIMessages.
            model.AddNodeSupport(true, false, 0, 0, "7", "", "LC1");
            Assert.Contains("Old reaction for load combination = LC1 of F = 5 is removed - New Reaction", model.APIMessages);
            Assert.Equal(7, Assert.Single(model.NodeSupportsArr[0].CustomFxReactionsArr).F);

            var path = Path.GetTempFileName();
            try
            {
                model.SaveFile(path);
            }
            finally
            {
                File.Delete(path);
            }
            // Only after SaveFile does the zero reaction for LC2 appear, and no Fy reactions are
            // created because none were given.
            Assert.Equal(new[] { ("LC1", 7.0), ("LC2", 0.0) }, model.NodeSupportsArr[0].CustomFxReactionsArr.Select(item => (item.LoadCombinationName, item.F)));
            Assert.Empty(model.NodeSupportsArr[0].CustomFyReactionsArr);
        }

        [Fact]
        public void StringerSupport_GivenWithItsEndsReversed_IsTheSameSupport()
        {
            var model = modelWithGrid();
            model.AddStringerSupport(0, 2, 3, 3, "3", "LC1");
            // The same stringer given from 2 to 0 matches the existing support; the stored ends
            // follow this later call and its reaction 4 replaces 3.
            model.AddStringerSupport(2, 0, 3, 3, "4", "LC1");

            var support = Assert.Single(model.StringerSupportsArr);
            Assert.Equal((2.0, 0.0), (support.X1, support.X2));
            Assert.Equal(4, Assert.Single(support.CustomReactionsArr).F);
        }
    }
}
