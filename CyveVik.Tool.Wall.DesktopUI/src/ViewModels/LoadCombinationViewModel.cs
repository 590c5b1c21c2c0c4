/*
 * Holds one named load combination for editing and turns it back into a model. The internal
 * constructor wraps each uniform, point, stringer Fx and stringer Fy load of a LoadCombination in
 * its own view model, tagging each load with the validity the given wall reports for it.
 * GetLoadCombination rebuilds a LoadCombination from the four lists. The lists start empty, so the
 * parameterless constructor gives a named combination with no loads.
 */
using CyveVik.Tool.Wall.DesktopUI.Models.V2;
using System.Collections.Generic;
using System.Linq;

namespace CyveVik.Tool.Wall.DesktopUI.ViewModels;

public class LoadCombinationViewModel
{
    public LoadCombinationViewModel()
    {
        Name = "Load combination";
    }

    /// <summary>
    /// Validity is computed once per load here, so later edits to a load view model leave its
    /// IsValid unchanged.
    /// </summary>
    internal LoadCombinationViewModel(LoadCombination loadCombination, Models.V2.Wall wall)
    {
        Name = loadCombination.Name;

        foreach (UniformLoad uniformLoad in loadCombination.UniformLoads)
        {
            UniformLoadViewModels.Add(new UniformLoadViewModel(uniformLoad, wall.IsUniformLoadValid(uniformLoad)));
        }

        foreach (PointLoad pointLoad in loadCombination.PointLoads)
        {
            PointLoadViewModels.Add(new PointLoadViewModel(pointLoad, wall.IsPointLoadValid(pointLoad)));
        }

        foreach (StringerFxLoad stringerFxLoad in loadCombination.StringerFxLoads)
        {
            StringerFxLoadViewModels.Add(new StringerFxLoadViewModel(stringerFxLoad, wall.IsStringerFxLoadValid(stringerFxLoad)));
        }

        foreach (StringerFyLoad stringerFyLoad in loadCombination.StringerFyLoads)
        {
            StringerFyLoadViewModels.Add(new StringerFyLoadViewModel(stringerFyLoad, wall.IsStringerFyLoadValid(stringerFyLoad)));
        }
    }

    public string Name { get; set; }

    internal List<UniformLoadViewModel> UniformLoadViewModels { get; set; } = new();

    internal List<PointLoadViewModel> PointLoadViewModels { get; set; } = new();

    internal List<StringerFxLoadViewModel> StringerFxLoadViewModels { get; set; } = new();

    internal List<StringerFyLoadViewModel> StringerFyLoadViewModels { get; set; } = new();

    /// <summary>
    /// maxHeight goes only to point and uniform loads. Each Select calls its getter only when the
    /// sequence is enumerated, so the loads read the view models' values at that time.
    /// </summary>
    internal LoadCombination GetLoadCombination(double maxHeight)
    {
        return new LoadCombination(Name)
        {
            PointLoads = PointLoadViewModels.Select(item => item.GetPointLoad(maxHeight)),
            UniformLoads = UniformLoadViewModels.Select(item => item.GetUniformLoad(maxHeight)),
            StringerFxLoads = StringerFxLoadViewModels.Select(item => item.GetStringerFxLoad()),
            StringerFyLoads = StringerFyLoadViewModels.Select(item => item.GetStringerFyLoad())
        };
    }
}
