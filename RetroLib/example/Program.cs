/*
 * Runs the whole recognition pipeline from the command line on four paths: project file, agora
 * directory, patterns directory and results directory. It loads the clusters, reads the patterns,
 * tags clusters with autoTao, exports every block as ALTO and TEI, prints the clusters and saves
 * the project.
 */
using System;
using System.Collections;
using System.IO;
using RetroLib;

namespace RetroExample
{
    // Usage: RetroExample <projectfile> <agoradir> <patternsdir> <resultsdir>
    static class Program
    {
        /// <summary>
        /// Needed because TransformInPattern can open a Windows Forms dialog.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            DocLab doc = new DocLab(args[0], args[1], args[2], args[3]);
            doc.LoadClusters(new DirectoryInfo(doc.clusterspath));

            doc.ptrOnPatterns = new ArrayList();
            foreach (string f in Directory.GetFiles(args[2], "*.xml"))
                doc.ptrOnPatterns.Add(new Pattern(f));

            // With no patterns at all, the user labels the model shape of the first cluster, which
            // is the largest after loading.
            if (doc.ptrOnPatterns.Count == 0)
                ((Cluster)doc.clusters[0]).modelshape.TransformInPattern(doc);

            doc.autoTao();

            foreach (string bloc in Directory.GetFiles(doc.eocspath))
            {
                InOutText.Instance().GenerateALTOBlock(bloc, Path.Combine(args[3], "alto"), doc);
                InOutText.Instance().GenerateTeiRBlock(bloc, Path.Combine(args[3], "tei"), doc);
            }

            doc.clusters.Sort(new SortbyConfidenceRateDesc());
            foreach (Cluster c in doc.clusters)
                Console.WriteLine("cluster {0}: {1} shapes, label {2}, confidence {3:F2}", c.cluster_no, c.shapenumber, c.label, c.confidence_rate);
            Console.WriteLine("tagged: {0} clusters, {1} of {2} shapes", doc.taggedclusterNumber, doc.taggedShapeNumber, doc.totalShapeNumber);

            // Only paths and totals come back when the project is reopened, not the clusters.
            SerialisationTools.Serialisation(args[0], doc);
        }
    }
}
