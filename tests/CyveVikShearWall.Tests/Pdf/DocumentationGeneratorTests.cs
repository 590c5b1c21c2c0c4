/*
 * Generates a shear wall report from DocumentationInput into a temporary folder, reads its text
 * back with PdfPig and checks sections and converted values. Inputs are in m, N and N/m, and the
 * converters show axes in m, stringer offsets in mm and forces in kN and kN/m. Sections with no
 * rows are left out. The licence type decides whether the student watermark appears.
 */
using CyveVik.Tool.Wall.Documentation.Library;
using CyveVik.Tool.Wall.Documentation.Library.Models;
using CyveVik.Tool.Wall.Documentation.Library.Services;
using PolyUnits.Library;
using PolyUnits.Library.Units;
using UglyToad.PdfPig;
using Xunit;

namespace CyveVikShearWall.Tests.Pdf
{
    public class DocumentationGeneratorTests
    {
        public DocumentationGeneratorTests() => FontSetup.UseFailsafeFonts();

        [Fact]
        public void WallWithOpeningAndTwoLoadCombinations_GivesAReportWithGeometryOpeningAndLoadsInTheChosenUnits()
        {
            var input = GetInput("Pro owner");
            input.Openings = [new OpeningTableRowModel { X1 = 1, X2 = 2, Y1 = 0.9, Y2 = 2.1, StringerDistanceLeft = 0.05, StringerDistanceTop = 0.06, StringerDistanceRight = 0.07, StringerDistanceBottom = 0.08 }];
            input.IsAnchorageRelevant = true;
            input.LoadCombinations =
            [
                new LoadCombinationModel
                {
                    Name = "Wind left",
                    PointLoads = [new PointLoadTableRowModel { X = 1.5, Y = 2.8, ForceFx = 12000, ForceFy = -34000 }],
                    UniformLoads = [new UniformLoadTableRowModel { X1 = 0, X2 = 6, Y = 2.8, Force = -4500 }]
                },
                new LoadCombinationModel
                {
                    Name = "Wind right",
                    StringerFxLoads = [new StringerFxLoadTableRowModel { X1 = 0.5, X2 = 5.5, Y = 2.8, Force = 56000 }],
                    StringerFyLoads = [new StringerFyLoadTableRowModel { Y1 = 0.2, Y2 = 2.6, X = 0.25, Force = -78000 }]
                }
            ];

            var text = Render(input);

            Assert.Contains("ShearwallW1", text);
            Assert.Contains("Width6mHeight2.8m", text);
            // Each 0.05 m offset shows as 50 mm.
            Assert.Contains("Left[mm]Top[mm]Right[mm]Bottom[mm]Stringeroffset50505050", text);
            Assert.Contains("Left[m]Right[m]Anchorage0.35.7", text);
            // The opening row gives x 1 and 2 and y 0.9 and 2.1 in m, then its offsets of 0.05 to
            // 0.08 m as 50 to 80 mm.
            Assert.Contains("BottomStringeroffset[mm]120.92.150607080", text);
            // Forces of 12000 and -34000 show as 12 and -34 kN, and -4500 shows as -4.5 kN/m.
            Assert.Contains("WindleftPointloadsx[m]y[m]Fx[kN]Fy[kN]1.52.812-34", text);
            Assert.Contains("Uniformloadsx1[m]x2[m]y[m]f[kN/m]062.8-4.5", text);
            Assert.Contains("WindrightStringerloadsFxx1[m]x2[m]y[m]F[kN]0.55.52.856", text);
            Assert.Contains("StringerloadsFyx[m]y1[m]y2[m]F[kN]0.250.22.6-78", text);
            // The licence type text is printed in the report, and a non-student type carries no
            // watermark.
            Assert.Contains("Proowner", text);
            Assert.DoesNotContain("Studentlicense", text);
        }

        [Fact]
        public void WallWithoutOpeningsForAStudent_LeavesOutTheOpeningsAndAnchorageAndCarriesTheWatermark()
        {
            var input = GetInput("Student");
            input.Openings = [];
            input.LoadCombinations = [new LoadCombinationModel { Name = "Empty combination" }];

            var text = Render(input);

            // With no openings, the empty combination's name follows straight after the geometry's
            // stringer offsets.
            Assert.Contains("Stringeroffset50505050Emptycombination", text);
            Assert.DoesNotContain("Openings", text);
            // IsAnchorageRelevant is not set in this test, and the anchorage row is left out.
            Assert.DoesNotContain("Anchorage", text);
            Assert.DoesNotContain("Pointloads", text);
            Assert.Contains("Studentlicense", text);
        }

        private static DocumentationInput GetInput(string licenseType)
        {
            // Each call gets a new folder under the temp path; the generator writes this name plus
            // .pdf, and Render deletes the folder afterwards.
            var fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "report");
            return new DocumentationInput(fileName, licenseType)
            {
                Header = new DocumentHeader("anna van berg") { DocumentTitle = "Shear wall W1", HeaderTopLeft = "[name]" },
                ProgramNameVersionText = "Program 1.0",
                PDFUnitService = new PDFUnitService
                {
                    AxesConverter = Converter(Length.m),
                    StringersOffsetConverter = Converter(Length.mm),
                    ForceConverter = Converter(Force.kN),
                    DistributedForceConverter = Converter(ForcePerUnitLength.kN_m)
                },
                WallGeometry = new WallGeometryModel
                {
                    Width = 6, Height = 2.8, StringerDistanceLeft = 0.05, StringerDistanceTop = 0.05, StringerDistanceRight = 0.05, StringerDistanceBottom = 0.05,
                    XDistanceLeftAnchorage = 0.3, XDistanceRightAnchorage = 5.7
                }
            };
        }

        private static UnitConverter<U> Converter<U>(U unit) where U : Enum
        {
            var converter = new UnitConverter<U>();
            // Only the default unit is set, and the report shows values in that unit.
            converter.SelectedUnit.DefaultUnit = unit;
            return converter;
        }

        /// <summary>
        /// Writes the report and returns the text of its pages in drawing order, without spaces
        /// (the renderer places words apart rather than writing the spaces between them).
        /// </summary>
        private static string Render(DocumentationInput input)
        {
            new DocumentationGenerator(input).CreatePDF();
            try
            {
                using var pdf = PdfDocument.Open(input.FileName + ".pdf");
                return string.Concat(pdf.GetPages().Select(page => page.Text)).Replace(" ", "");
            }
            finally
            {
                // The folder is deleted even when reading fails, so no report is left in the temp
                // path.
                Directory.Delete(Path.GetDirectoryName(input.FileName)!, true);
            }
        }
    }
}
