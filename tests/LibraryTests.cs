/*
 * Checks RetroLib end to end on the sample project: loading clusters, tagging with autoTao,
 * comparing against patterns, creating patterns through the dialog or a font folder, exporting
 * ALTO and TEI, saving the project, sorting and the text helpers. Each test starts from
 * Sample.Load. Tests that write files get a fresh temporary directory from Sample.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RetroLib;
using Xunit;

namespace RetroTests
{
    public class LibraryTests
    {
        /// <summary>
        /// The four clusters come numbered 1 to 4 with 4, 3, 2 and 1 shapes, which totals 10. An
        /// untagged cluster is labelled with its number in brackets.
        /// </summary>
        [Fact]
        public void LoadClustersReadsTheFormesLargestFirst()
        {
            DocLab doc = Sample.Load();

            Assert.Equal(new[] { 1, 2, 3, 4 }, doc.clusters.Cast<Cluster>().Select(c => c.cluster_no));
            Assert.Equal(new[] { 4, 3, 2, 1 }, doc.clusters.Cast<Cluster>().Select(c => c.shapenumber));
            Assert.Equal(10, doc.totalShapeNumber);
            Cluster m = doc.getCluster(3);
            Assert.Equal("[3]", m.label);
            Assert.Equal(82, m.modelshape.x1);
            Assert.Equal(37, m.modelshape.y2);
        }

        /// <summary>
        /// Only clusters 1 and 2 match a pattern, so 4 + 3 = 7 shapes are tagged. Clusters 3 and 4
        /// keep their bracketed labels, and cluster 4 keeps a zero confidence.
        /// </summary>
        [Fact]
        public void AutoTaoTagsTheClustersThatHavePatterns()
        {
            DocLab doc = Sample.Load();
            doc.autoTao();

            Assert.Equal("A", doc.getCluster(1).label);
            Assert.Equal("O", doc.getCluster(2).label);
            Assert.True(doc.getCluster(1).confidence_rate > 0.8);
            Assert.Equal("[3]", doc.getCluster(3).label);
            Assert.Equal("[4]", doc.getCluster(4).label);
            Assert.Equal(0.0, doc.getCluster(4).confidence_rate);
            Assert.Equal(2, doc.taggedclusterNumber);
            Assert.Equal(7, doc.taggedShapeNumber);
        }

        /// <summary>
        /// A slightly altered copy of pattern A is added as X ahead of A. Cluster 1 must still end
        /// up labelled A, with X kept as the possible label at a lower but still high confidence.
        /// </summary>
        [Fact]
        public void AutoTaoKeepsTheRunnerUpWhenABetterPatternFollows()
        {
            string patterns = Sample.TempDir();
            DocLab doc = Sample.Load(patterns);
            Pattern a = new Pattern(Path.Combine(Sample.Root(), "RetroLib/example/sample/patterns/retro_pattern1.xml"));

            // X: the A pattern with a few pixels of one row inverted, compared first
            byte[] bmp = File.ReadAllBytes(a.filesname + ".bmp");
            // XOR with 0xFF inverts each of the six bytes starting at this offset.
            for (int i = 1078 + 12 * 24; i < 1078 + 12 * 24 + 6; i++)
                bmp[i] ^= 0xFF;
            File.WriteAllBytes(Path.Combine(patterns, "x.bmp"), bmp);
            // The descriptor pairs with x.bmp through the shared base name and declares the same
            // 32 by 22 size as the sample shapes.
            File.WriteAllText(Path.Combine(patterns, "x.xml"), "<Pattern><Label ascii=\"X\"/><Description comment=\"\" height=\"32\" width=\"22\"/></Pattern>");
            // X goes into the list before A, so it is compared first and then beaten.
            doc.ptrOnPatterns.Add(new Pattern(Path.Combine(patterns, "x.xml")));
            doc.ptrOnPatterns.Add(a);
            doc.autoTao();

            Cluster c = doc.getCluster(1);
            Assert.Equal("A", c.label);
            Assert.Equal("X", c.possible_label);
            Assert.True(c.confidence_p_label > 0.8 && c.confidence_p_label < c.confidence_rate, c.confidence_p_label + " " + c.confidence_rate);
        }

        /// <summary>
        /// A cluster scores above 0.85 against its own glyph, and another cluster scores at least
        /// 0.1 lower. A pattern whose files do not exist gives exactly -1.
        /// </summary>
        [Fact]
        public void CompareToPatternScoresItsOwnGlyphHighestAndAMissingImageMinusOne()
        {
            DocLab doc = Sample.Load();
            Pattern a = doc.ptrOnPatterns.Cast<Pattern>().Single(p => p.label == "A");

            float own = doc.getCluster(1).compareToPattern(a);
            Assert.True(own > 0.85, "A against A: " + own);
            Assert.True(doc.getCluster(3).compareToPattern(a) < own - 0.1);
            Assert.Equal(-1f, doc.getCluster(1).compareToPattern(new Pattern(Path.Combine(Sample.TempDir(), "none.xml"))));
        }

        // Answers the labelling dialog once it shows, as a user would.
        static void AnswerDialog(string label, string comment, bool ok)
        {
            // Declared as null first so the anonymous method can refer to itself when it
            // unsubscribes.
            EventHandler idle = null;
            idle = delegate
            {
                // Idle fires repeatedly while the modal loop runs; the handler does nothing until
                // the dialog is actually visible.
                AddPatternForm dlg = Application.OpenForms.OfType<AddPatternForm>().FirstOrDefault(f => f.Visible);
                if (dlg == null)
                    return;
                // Unsubscribing before the click keeps this answer from being applied to a later
                // dialog.
                Application.Idle -= idle;
                dlg.labelBox.Text = label;
                dlg.descriptionBox.Text = comment;
                ((Button)(ok ? dlg.AcceptButton : dlg.CancelButton)).PerformClick();
            };
            // Registered before the call that shows the dialog, because that call blocks until the
            // dialog closes.
            Application.Idle += idle;
        }

        /// <summary>
        /// Cancel must leave both the folder and ptrOnPatterns empty. OK writes retro_pattern1 with
        /// the typed label, the comment and a 32 by 22 size, and adds the pattern to the list. Its
        /// bitmap must be pure black and white, which is checked through the red channel being 0 or
        /// 255.
        /// </summary>
        [Fact]
        public void TransformInPatternWritesThePatternOnOkAndNothingOnCancel()
        {
            string patterns = Sample.TempDir();
            DocLab doc = Sample.Load(patterns);
            Shape shape = doc.getCluster(3).modelshape;

            AnswerDialog("M", "letter M", false);
            shape.TransformInPattern(doc);
            Assert.Empty(Directory.GetFiles(patterns));
            Assert.Empty(doc.ptrOnPatterns);

            AnswerDialog("M", "letter M", true);
            shape.TransformInPattern(doc);
            Pattern pat = new Pattern(Path.Combine(patterns, "retro_pattern1.xml"));
            Assert.Equal("M", pat.label);
            Assert.Equal("letter M", pat.description);
            Assert.Equal(32, pat.height);
            Assert.Equal(22, pat.width);
            Assert.Equal("M", ((Pattern)doc.ptrOnPatterns[0]).label);
            using (Bitmap bmp = new Bitmap(pat.filesname + ".bmp"))
                for (int y = 0; y < bmp.Height; y++)
                    for (int x = 0; x < bmp.Width; x++)
                        Assert.Contains(bmp.GetPixel(x, y).R, new byte[] { 0, 255 });
        }

        /// <summary>
        /// Each call writes a new numbered pattern into the folder, so the second is
        /// retro_pattern2. Once its bitmap is deleted, the pattern reads back with a null label.
        /// </summary>
        [Fact]
        public void TransformInFontWritesAPatternThatReadsBack()
        {
            string font = Path.Combine(Sample.TempDir(), "font");
            DocLab doc = Sample.Load();

            doc.getCluster(4).modelshape.TransformInFont(font, "letter R", "R");
            doc.getCluster(4).modelshape.TransformInFont(font, "letter R again", "R");

            Pattern pat = new Pattern(Path.Combine(font, "retro_pattern2.xml"));
            Assert.Equal("R", pat.label);
            Assert.Equal("letter R again", pat.description);
            Assert.Equal(32, pat.height);
            File.Delete(pat.filesname + ".bmp");
            Assert.Null(new Pattern(Path.Combine(font, "retro_pattern2.xml")).label);
        }

        /// <summary>
        /// With A and O tagged, the exported lines spell those letters and put a star for every
        /// shape of an untagged cluster. Both exports return 7, which matches the seven lettered
        /// characters across the two lines. A file whose only line element is empty returns 0.
        /// </summary>
        [Fact]
        public void ExportsSpellTheTaggedLabelsAndStarsForTheOthers()
        {
            DocLab doc = Sample.Load();
            doc.getCluster(1).label = "A";
            doc.getCluster(2).label = "O";
            string bloc = Path.Combine(doc.eocspath, "page.xml");
            string alto = Path.Combine(doc.resultspath, "alto"), tei = Path.Combine(doc.resultspath, "tei");

            Assert.Equal(7, InOutText.Instance().GenerateALTOBlock(bloc, alto, doc));
            Assert.Equal(7, InOutText.Instance().GenerateTeiRBlock(bloc, tei, doc));

            var altoLines = System.Xml.Linq.XDocument.Load(Path.Combine(alto, "page.xml")).Descendants("TextLine").Select(l => (string)l.Attribute("Content"));
            Assert.Equal(new[] { "OA *OA", "*O*A A" }, altoLines);
            var teiLines = System.Xml.Linq.XDocument.Load(Path.Combine(tei, "page.xml")).Descendants("lb").Select(l => l.Value);
            Assert.Equal(new[] { "OA *OA", "*O*A A" }, teiLines);

            string notabloc = Path.Combine(Sample.TempDir(), "notabloc.xml");
            File.WriteAllText(notabloc, "<page><ligne/></page>");
            Assert.Equal(0, InOutText.Instance().GenerateALTOBlock(notabloc, alto, doc));
            Assert.Equal(0, InOutText.Instance().GenerateTeiRBlock(notabloc, tei, doc));
        }

        /// <summary>
        /// Saving and reopening keeps the four paths and both totals. The clusters come back null,
        /// so a reopened project has to load its clusters again.
        /// </summary>
        [Fact]
        public void AProjectSavedAndReopenedKeepsItsPathsAndTotals()
        {
            DocLab doc = Sample.Load();
            doc.taggedShapeNumber = 7;
            SerialisationTools.Serialisation(doc.projectpath, doc);

            DocLab reopened = (DocLab)SerialisationTools.Deserialisation(doc.projectpath);
            Assert.Equal(doc.clusterspath, reopened.clusterspath);
            Assert.Equal(doc.eocspath, reopened.eocspath);
            Assert.Equal(doc.patternspath, reopened.patternspath);
            Assert.Equal(doc.resultspath, reopened.resultspath);
            Assert.Equal(10, reopened.totalShapeNumber);
            Assert.Equal(7, reopened.taggedShapeNumber);
            Assert.Null(reopened.clusters);
        }

        /// <summary>
        /// Cluster numbers follow shape counts of 4, 3, 2 and 1, so ascending shape order gives 4,
        /// 3, 2, 1. With confidences of 0.9 for cluster 2 and 0.5 for cluster 4, the descending
        /// confidence sort puts 2 then 4 first, and the ascending sort puts them last as 4 then 2.
        /// </summary>
        [Fact]
        public void ComparersOrderClustersAsTheirNamesSay()
        {
            DocLab doc = Sample.Load();
            doc.getCluster(2).confidence_rate = 0.9;
            doc.getCluster(4).confidence_rate = 0.5;
            ArrayList c = doc.clusters;

            c.Sort(new SortbyShapeNumberAsc());
            Assert.Equal(new[] { 4, 3, 2, 1 }, c.Cast<Cluster>().Select(k => k.cluster_no));
            c.Sort(new SortbyShapeNumberDesc());
            Assert.Equal(new[] { 1, 2, 3, 4 }, c.Cast<Cluster>().Select(k => k.cluster_no));
            c.Sort(new SortbyConfidenceRateDesc());
            Assert.Equal(new[] { 2, 4 }, c.Cast<Cluster>().Take(2).Select(k => k.cluster_no));
            c.Sort(new SortbyConfidenceRateAsc());
            Assert.Equal(new[] { 4, 2 }, c.Cast<Cluster>().Skip(2).Select(k => k.cluster_no));
        }

        /// <summary>
        /// Getparam reads 0.8 from the app.param file beside the executable and returns 0.0 from a
        /// file without it. ReadFile joins the saved text as "firstsecond", while ReadLine counts
        /// lines from 1, returning B_O_F for index 0 and E_O_F past the last line.
        /// </summary>
        [Fact]
        public void SettingsAndTextFilesReadAndWrite()
        {
            Sample.Root();
            string param = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "app.param");
            Assert.Equal(0.8, InOutText.Instance().Getparam("shapesimilarity_ocr", param));
            Assert.Equal(0.0, InOutText.Instance().Getparam("shapesimilarity_ocr", Path.Combine(Sample.TempDir(), "app.param")));

            string file = Path.Combine(Sample.TempDir(), "text.txt");
            Assert.True(InOutText.Instance().SaveFile(file, "first"));
            Assert.True(InOutText.Instance().SaveLine(file, "second"));
            Assert.Equal("firstsecond", InOutText.Instance().ReadFile(file));
            Assert.Equal("B_O_F", InOutText.Instance().ReadLine(0, file));
            Assert.Equal("second", InOutText.Instance().ReadLine(2, file));
            Assert.Equal("E_O_F", InOutText.Instance().ReadLine(3, file));
        }
    }
}
