/*
 * Checks that StatisticsPane.UpdateData fills its named labels from the loaded sample project,
 * shows "0" and "?" for a project whose cluster folder is empty, and puts "?" into each of the
 * eight listed labels when given null.
 */
using System.IO;
using RETRO;
using RetroLib;
using Xunit;

namespace RetroTests
{
    public class StatisticsPaneTests
    {
        /// <summary>
        /// Searches only the pane's direct child controls, because searchAllChildren is false. A
        /// label name with no match throws IndexOutOfRangeException instead of failing the
        /// assertion.
        /// </summary>
        static string Value(StatisticsPane pane, string label)
        {
            return pane.Controls.Find(label, false)[0].Text;
        }

        [Fact]
        public void UpdateDataShowsTheProjectOrQuestionMarks()
        {
            DocLab doc = Sample.Load();
            doc.taggedclusterNumber = 2;
            doc.taggedShapeNumber = 7;
            StatisticsPane pane = new StatisticsPane();

            pane.UpdateData(doc);
            Assert.Equal(doc.projectpath, Value(pane, "projectnLabel"));
            Assert.Equal(doc.clusterspath, Value(pane, "agoraFoldernLabel"));
            Assert.Equal("4", Value(pane, "clusternLabel"));
            Assert.Equal("10", Value(pane, "shapenLabel"));
            Assert.Equal("2", Value(pane, "taggedClusternLabel"));
            // The expected 70 is the 7 tagged shapes set above out of the 10 shapes asserted just
            // before it, taken as a percentage. ToString("F2") uses the current culture, so the
            // expected text follows the machine's decimal separator.
            Assert.Equal((70f).ToString("F2"), Value(pane, "transnLabel"));

            // Only the cluster folder is created, as a fresh temporary directory. The project,
            // pattern and result paths are relative names, so LoadClusters reads an empty folder.
            DocLab empty = new DocLab("empty.retro", Sample.TempDir(), "patterns", "results");
            Directory.CreateDirectory(empty.clusterspath);
            empty.LoadClusters(new DirectoryInfo(empty.clusterspath));
            pane.UpdateData(empty);
            Assert.Equal("0", Value(pane, "clusternLabel"));
            Assert.Equal("?", Value(pane, "transnLabel"));

            pane.UpdateData(null);
            foreach (string label in new[] { "projectnLabel", "agoraFoldernLabel", "eocnLabel", "resultnLabel", "clusternLabel", "shapenLabel", "taggedClusternLabel", "transnLabel" })
                Assert.Equal("?", Value(pane, label));
        }
    }
}
