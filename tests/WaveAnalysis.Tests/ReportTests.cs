/*
 * Checks the Word reports that CMyWord writes. Each test sets up the program state by opening a
 * file, calls a report method with App's settings, project data and message, then opens the saved
 * .docx with the Open XML SDK and checks its body text and its table structure. A Win32Exception
 * from a report call is caught, and the already saved file is read anyway. A separate test checks
 * that CustomTableHeaders raises PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DocumentFormat.OpenXml.Packaging;
using Xunit;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace CALVOZO.Tests
{
    /// <summary>The single and the project report, written by CMyWord through the stand-in.</summary>
    public class ReportTests : ProgramTest
    {
        [Fact]
        public void ReportsHoldThePartsValues()
        {
            // Distances 250 to 275 in steps of 5, with speeds set to distance over OnsetTime.
            var points = Chx.Points(6);
            for (int i = 0; i < 6; i++)
                points[i].Speed = (points[i].Distance = 250 + 5 * i) / Chx.OnsetTime;
            Assert.True(OpenAsProgram(Chx.Write("wall.CHX", Chx.Make("B7", 2, 3, points))));
            ComponentPart part = App.CHXWaveParaMsg.LstComponentPart[0];
            // The name, point 1's speed, bar 1 and the filling date's day part must appear in both
            // report kinds.
            string[] values = { "B7", part.CTestArea.lstTestpointData[1].FirstVoiceSpeed.Value.ToString("f3"),
                                part.CTestArea.WaveSpeedCriticalValue1.ToString("F3"), "2024-03-01" };

            // The same state feeds both kinds, written to separate files named after the flag.
            foreach (bool project in new[] { false, true })
            {
                CMyWord word = new CMyWord { StrDocFilePath = Path.Combine(Dir, project + ".docx") };
                try
                {
                    if (project)
                        word.GengrateMuliReport(0, App.CSystemSetData, App.CProjectMessagePara, App.CHXWaveParaMsg);
                    else
                        word.GengrateSingleReport(App.CSystemSetData, App.CProjectMessagePara, App.CHXWaveParaMsg);
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    // The saved document is then opened with its program, which Linux has not.
                }

                using (WordprocessingDocument docx = WordprocessingDocument.Open(word.StrDocFilePath, false))
                {
                    string text = docx.MainDocumentPart.Document.Body.InnerText;
                    foreach (string value in values)
                        Assert.Contains(value, text);
                }
            }
            // Removes the TempImage files the reports leave in the base directory.
            foreach (string image in Directory.GetFiles(AppContext.BaseDirectory, "TempImage*"))
                File.Delete(image);
        }

        [Fact]
        public void HeaderViewsHearAChangedField()
        {
            // The header dialog binds to App.CCustomTableHeaders; a binding listens through the
            // change-notification interface.
            var header = new CustomTableHeaders() as System.ComponentModel.INotifyPropertyChanged;
            Assert.NotNull(header);
            string changed = null;
            header.PropertyChanged += (sender, e) => changed = e.PropertyName;
            ((CustomTableHeaders)header).InstrumentNum = "No. 7";
            Assert.Equal("InstrumentNum", changed);
        }

        /// <summary>Data pages of a part whose points are all marked not useful, and of two blocks on a short last page.</summary>
        [Theory]
        [InlineData(false, 0)]
        [InlineData(true, 1)]
        public void DataPagesGiveAReportWithWholeMerges(bool useful, int blocks)
        {
            // Six points on a 2×3 grid, so the last point number is "2-3" and "1-3" is one of
            // them.
            Assert.True(OpenAsProgram(Chx.Write("wall.CHX", Chx.Make("B7", 2, 3, Chx.Points(6)))));
            ComponentPart part = App.CHXWaveParaMsg.LstComponentPart[0];
            foreach (TestPoint point in part.CTestArea.lstTestpointData)
                point.IsUseful = useful;
            App.CHXWaveParaMsg.CalculateCriticalValue(part);  // as marking the points recomputes the part
            // Turns off the wave and defect pages, so only the data pages are written.
            App.CSystemSetData.IsCheckTrainWaves = App.CSystemSetData.IsCheckDefectDiagram = false;
            App.CSystemSetData.IsCheckDataPageNum = blocks;
            CMyWord word = new CMyWord { StrDocFilePath = Path.Combine(Dir, "data.docx") };
            try
            {
                word.GengrateSingleReport(App.CSystemSetData, App.CProjectMessagePara, App.CHXWaveParaMsg);
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // Opening the saved document needs its program.
            }

            using (WordprocessingDocument docx = WordprocessingDocument.Open(word.StrDocFilePath, false))
            {
                // The point number must be present whether the points are useful or not.
                Assert.Contains("1-3", docx.MainDocumentPart.Document.Body.InnerText);
                // Each cell that continues a vertical merge lies under a merged cell of the row above.
                foreach (W.Table table in docx.MainDocumentPart.Document.Body.Descendants<W.Table>())
                {
                    // above holds the grid columns of the merged cells in the previous row.
                    var above = new HashSet<int>();
                    foreach (W.TableRow row in table.Elements<W.TableRow>())
                    {
                        var merged = new HashSet<int>();
                        int column = 0;
                        foreach (W.TableCell cell in row.Elements<W.TableCell>())
                        {
                            W.VerticalMerge merge = cell.TableCellProperties.GetFirstChild<W.VerticalMerge>();
                            if (merge != null)
                            {
                                // A vMerge without a value means continue, as a Continue value
                                // does. Either one needs a merged cell directly above.
                                if (merge.Val == null || merge.Val.Value == W.MergedCellValues.Continue)
                                    Assert.Contains(column, above);
                                // Both restarting and continuing cells count as merged for the row
                                // below.
                                merged.Add(column);
                            }
                            // Adds the gridSpan width, so a cell spanning several columns moves
                            // the column count past all of them.
                            column += cell.TableCellProperties.GetFirstChild<W.GridSpan>()?.Val?.Value ?? 1;
                        }
                        above = merged;
                    }
                }
            }
        }
    }
}
