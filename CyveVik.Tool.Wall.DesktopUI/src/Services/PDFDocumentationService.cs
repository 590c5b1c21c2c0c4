/*
 * Builds the DocumentationInput for the PDF report from the current model and result in
 * StateService and from the user and license in LicenseService. GetDocumentation copies the header
 * text from the settings and adds the version text and unit converters. It then gathers the wall
 * geometry, a row per opening, and per-load-combination tables and images. For each load
 * combination, the matching analysis result, if one exists, adds its reactions as extra rows after
 * the applied loads of the same kind. Rows with zero force are left out throughout.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using CyveVik.Tool.Wall.DesktopUI.Drawing;
using CyveVik.Tool.Wall.DesktopUI.Enums;
using CyveVik.Tool.Wall.DesktopUI.Models.V2;
using CyveVik.Tool.Wall.DesktopUI.Properties;
using CyveVik.Tool.Wall.Documentation.Library.Models;
using CyveVik.Tool.Wall.Documentation.Library.Services;
using EvmeLia.Migradoc.Library.Extensions;
using AnchorageForceReaction = CyveVik.Tool.Wall.DesktopUI.Models.Results.AnchorageForceReaction;
using DocumentHeader = CyveVik.Tool.Wall.Documentation.Library.Models.DocumentHeader;
using LoadCombinationResult = CyveVik.Tool.Wall.DesktopUI.Models.Results.LoadCombinationResult;
using Reaction = CyveVik.Tool.Wall.DesktopUI.Models.Results.Reaction;
using StringerReaction = CyveVik.Tool.Wall.DesktopUI.Models.Results.StringerReaction;

namespace CyveVik.Tool.Wall.DesktopUI.Services
{
	internal class PDFDocumentationService
	{
		/// <summary>
		/// Both services are taken once when this object is created. Their Model and Result are
		/// read on each call, so the document reflects the state at the time GetDocumentation runs.
		/// </summary>
		private readonly StateService _stateService = StateService.GetInstance();
		private readonly LicenseService _licenseService = LicenseService.GetInstance();
		
		internal DocumentationInput GetDocumentation(string fileName, DocumentationSettings settings)
		{
			// This call runs first and throws when no license is found, so GetDocumentation fails
			// before any part of the document is built.
			var licenseType = GetlicensTypeString();
			var polyLogo = Resources.CyveVik_ShearWall___Ikon;

			return new DocumentationInput(fileName, licenseType)
			{
				PolyLogo = polyLogo,
				Header = new CyveVik.Tool.Wall.Documentation.Library.Models.DocumentHeader(_licenseService.GetUser()?.UserName ?? "Missing UserName")
				{
					HeaderImage = settings.HeaderImage,
					Description = settings.Description,
					DocumentTitle = settings.DocumentTitle,
					HeaderBottomCenter = settings.HeaderBottomCenter,
					HeaderBottomLeft = settings.HeaderBottomLeft,
					HeaderBottomRight = settings.HeaderBottomRight,
					HeaderMiddleLeft = settings.HeaderMiddleLeft,
					HeaderMiddleCenter = settings.HeaderMiddleCenter,
					HeaderMiddleRight = settings.HeaderMiddleRight,
					HeaderTopCenter = settings.HeaderTopCenter,
					HeaderTopLeft = settings.HeaderTopLeft,
					HeaderTopRight = settings.HeaderTopRight
				},
				ProgramNameVersionText=$"CyveVik ShearWall\nVersion {UpdateService.GetCurrentVersion()}\nwww.GalmeVo.com",
				PDFUnitService=new PDFUnitService()
				{
					AxesConverter=UnitService.AxesConverter,
					DistributedForceConverter=UnitService.DistributedForceConverter,
					ForceConverter=UnitService.ForceConverter,
					StringersOffsetConverter=UnitService.StringersOffsetConverter
				},
				WallGeometry=GetWallGeometry(),
				Openings=GetOpenings(),
				LoadCombinations=GetLoadCombinations(),
				IsAnchorageRelevant=GetIsAnchorageRelevant()
			};
		}

		/// <summary>
		/// A Pro license returns the license owner's name; any other license returns its Name. For
		/// example, a Pro license gives the owner, while a non-Pro license gives its own name.
		/// </summary>
		private string GetlicensTypeString()
		{
			License? licensType = _licenseService.GetLicense();
			if (licensType == null) throw new Exception("No license found");
			if (licensType==License.Pro)
			{
				return _licenseService.GetLicenseOwner();
			}
			return licensType.Name;
		}

		private WallGeometryModel GetWallGeometry()
		{
			return new WallGeometryModel()
			{
				Width = _stateService.Model.Width,
				Height = _stateService.Model.Height,
				StringerDistanceLeft = _stateService.Model.StringerDistanceLeft,
				StringerDistanceTop = _stateService.Model.StringerDistanceTop,
				StringerDistanceRight = _stateService.Model.StringerDistanceRight,
				StringerDistanceBottom = _stateService.Model.StringerDistanceBottom,
				XDistanceLeftAnchorage = _stateService.Model.XDistanceLeftAnchorage,
				XDistanceRightAnchorage = _stateService.Model.XDistanceRightAnchorage
			};
		}

		private List<OpeningTableRowModel> GetOpenings()
		{
			var rows=new List<OpeningTableRowModel>();
			foreach (Opening opening in _stateService.Model.Openings)
			{
				var row=new OpeningTableRowModel()
				{
					X1 = opening.X1,
					X2 = opening.X2,
					Y1 = opening.Y1,
					Y2 = opening.Y2,
					StringerDistanceLeft = opening.StringerDistanceLeft,
					StringerDistanceTop = opening.StringerDistanceTop,
					StringerDistanceRight = opening.StringerDistanceRight,
					StringerDistanceBottom = opening.StringerDistanceBottom
				};
				rows.Add(row);
			}

			return rows;
		}

		private List<LoadCombinationModel> GetLoadCombinations()
		{
			var loadCombinationModels=new List<LoadCombinationModel>();
			foreach (LoadCombination loadCombination in _stateService.Model.LoadCombinations)
			{
				// When no analysis result exists, result is null. The helpers then get null
				// reaction lists and list only the applied loads. The match uses == on the model's
				// LoadCombination, which is reference equality unless the type overloads it, and
				// FirstOrDefault takes the first match.
				LoadCombinationResult? result=_stateService?.Result?.LoadCombinations.FirstOrDefault(item=>item.LoadCombination==loadCombination);
				var loadCombinationModel=new LoadCombinationModel()
				{
					Name = loadCombination.Name,
					PointLoads=GetPointLoads(loadCombination.PointLoads,result?.AnchorageForces),
					UniformLoads=GetUniformLoads(loadCombination.UniformLoads, result?.Reactions),
					StringerFxLoads=GetStringerFxLoads(loadCombination.StringerFxLoads, result?.StringerReactions),
					StringerFyLoads=GetStringerFyLoads(loadCombination.StringerFyLoads),
					image=GetLoadCombinationImage(loadCombination)
				};
				loadCombinationModels.Add(loadCombinationModel);
			}

			return loadCombinationModels;
		}

		private List<PointLoadTableRowModel> GetPointLoads(IEnumerable<PointLoad> pointLoads, IEnumerable<AnchorageForceReaction>? anchorageForces)
		{
			var models=new List<PointLoadTableRowModel>();
			// A point load is skipped only when both components are zero. For example, Fx 0 and Fy
			// 5 is kept.
			foreach (var pointLoad in pointLoads.Where(item => item.ForceFx != 0 || item.ForceFy != 0))
			{
				var model = new PointLoadTableRowModel()
				{
					X = pointLoad.X,
					Y = pointLoad.Y ?? _stateService.Model.Height,
					ForceFx = pointLoad.ForceFx,
					ForceFy = pointLoad.ForceFy
				};
				models.Add(model);
			}
			// Anchorage forces with a nonzero value are appended after the applied loads as point
			// loads, with Fx 0 and the force in ForceFy. For example, a force of 12 at (x, y)
			// becomes a row with Fx 0 and Fy 12.
			if (anchorageForces!=null && anchorageForces.Any())
			{
				foreach (var anchorageForce in anchorageForces.Where(item=>item.Force!=0))
				{
					var model = new PointLoadTableRowModel()
					{
						X = anchorageForce.X,
						Y = anchorageForce.Y,
						ForceFx = 0,
						ForceFy = anchorageForce.Force
					};
					models.Add(model);
				}
			}
			return models;
		}

		private List<UniformLoadTableRowModel> GetUniformLoads(IEnumerable<UniformLoad> uniformLoads, IEnumerable<Reaction>? reactions)
		{
			var models = new List<UniformLoadTableRowModel>();
			foreach (var uniformLoad in uniformLoads.Where(item => item.Force != 0))
			{
				var model = new UniformLoadTableRowModel()
				{
					X1 = uniformLoad.X1,
					X2 = uniformLoad.X2,
					Y = uniformLoad.Y ?? _stateService.Model.Height,
					Force = uniformLoad.Force
				};
				models.Add(model);
			}
			// Nonzero reactions from the result are appended after the applied uniform loads in
			// the same table and keep their own Y.
			if (reactions != null && reactions.Any())
			{
				foreach (var reaction in reactions.Where(item => item.Force != 0))
				{
					var model = new UniformLoadTableRowModel()
					{
						X1 = reaction.X1,
						X2 = reaction.X2,
						Y = reaction.Y,
						Force = reaction.Force
					};
					models.Add(model);
				}
			}
			return models;
		}

		private List<StringerFxLoadTableRowModel> GetStringerFxLoads(IEnumerable<StringerFxLoad> stringerFxLoads, IEnumerable<StringerReaction>? stringerReactions)
		{
			var models = new List<StringerFxLoadTableRowModel>();
			foreach (var stringerFxLoad in stringerFxLoads.Where(item => item.Force != 0))
			{
				var model = new StringerFxLoadTableRowModel()
				{
					X1 = stringerFxLoad.X1,
					X2 = stringerFxLoad.X2,
					Y = stringerFxLoad.Y,
					Force = stringerFxLoad.Force
				};
				models.Add(model);
			}
			// Nonzero stringer reactions from the result are appended after the applied stringer
			// Fx loads.
			if (stringerReactions != null && stringerReactions.Any())
			{
				foreach (var stringerReaction in stringerReactions.Where(item => item.Force != 0))
				{
					var model = new StringerFxLoadTableRowModel()
					{
						X1 = stringerReaction.X1,
						X2 = stringerReaction.X2,
						Y = stringerReaction.Y,
						Force = stringerReaction.Force
					};
					models.Add(model);
				}
			}
			return models;
		}

		/// <summary>
		/// Unlike the other load tables, this one has no result rows to add; it lists only the
		/// nonzero applied loads.
		/// </summary>
		private List<StringerFyLoadTableRowModel> GetStringerFyLoads(IEnumerable<StringerFyLoad> stringerFyLoads)
		{
			var models=new List<StringerFyLoadTableRowModel>();
			foreach (var stringerFyLoad in stringerFyLoads.Where(item=>item.Force!=0))
			{
				var model=new StringerFyLoadTableRowModel()
				{
					Y1 = stringerFyLoad.Y1,
					Y2 = stringerFyLoad.Y2,
					X = stringerFyLoad.X,
					Force = stringerFyLoad.Force
				};
				models.Add(model);
			}
			return models;
		}

		/// <summary>
		/// Returns true when any load combination result has at least one anchorage force entry,
		/// whatever its value. It returns false when there are no results.
		/// </summary>
		private bool GetIsAnchorageRelevant()
		{
			var results = _stateService?.Result?.LoadCombinations;
			if (results!=null && results.Where(item => item.AnchorageForces.Any()).Any())
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Each load combination is drawn offscreen on a 960 by 540 canvas, using the whole model
		/// and the current result, and returned as a bitmap for the report.
		/// </summary>
		private Bitmap GetLoadCombinationImage(LoadCombination loadCombination)
		{
			var canvas = GetCanvas(960, 540);
			canvas.UpdateCanvas(_stateService.Model, loadCombination, _stateService.Result);
			return canvas.SaveToBitmap();
		}

		/// <summary>
		/// The width and height are cast to int for the layout size, so fractional sizes are cut
		/// off; 960 by 540 passes through unchanged.
		/// </summary>
		private static CyveVikCanvas GetCanvas(double width, double height)
		{
			var cyveVikCanvas = new CyveVikCanvas()
			{
				Width = width,
				Height = height,
				Background = System.Windows.Media.Brushes.Transparent,
				ShowCanvasTitle = false
			};

			// Measure and arrange the canvas to ensure rendering works correctly
			var size = new System.Windows.Size()
			{
				Height = (int)cyveVikCanvas.Height,
				Width = (int)cyveVikCanvas.Width
			};
			// A WPF element that is not placed in a window has no layout size until Measure and
			// Arrange run on it. Both must run, in this order, before UpdateCanvas draws on it.
			cyveVikCanvas.Measure(size);
			var rect = new System.Windows.Rect(size);
			cyveVikCanvas.Arrange(rect);
			return cyveVikCanvas;
		}
	}
}
