using System;
using System.IO;
using DocumentFormat.OpenXml.Packaging;
using Xunit;

namespace CALVOZO.Tests
{
    /// <summary>The single and the project report, written by CMyWord through the stand-in.</summary>
    public class ReportTests : ProgramTest
    {
        [Fact]
        public void ReportsHoldThePartsValues()
        {
            var points = Chx.Points(6);
            for (int i = 0; i < 6; i++)
                points[i].Speed = (points[i].Distance = 250 + 5 * i) / Chx.OnsetTime;
            Assert.True(OpenAsProgram(Chx.Write("wall.CHX", Chx.Make("B7", 2, 3, points))));
            ComponentPart part = App.CHXWaveParaMsg.LstComponentPart[0];
            string[] values = { "B7", part.CTestArea.lstTestpointData[1].FirstVoiceSpeed.Value.ToString("f3"),
                                part.CTestArea.WaveSpeedCriticalValue1.ToString("F3"), "2024-03-01" };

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
    }
}
