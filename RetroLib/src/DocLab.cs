/*
 * Holds a document's folder paths and its clusters of similar shapes, and labels those clusters
 * automatically by matching them against a pattern list. LoadClusters reads one Cluster per
 * "forme" file, drops empty ones and sorts the rest biggest first. autoTao then walks that list
 * and compares each cluster's model shape with every Pattern in ptrOnPatterns. It keeps the best
 * scores as the label and possible label. The caller must fill ptrOnPatterns before autoTao runs.
 * getCluster serves later lookups by cluster number, and a Cluster takes its number from its file
 * name and its model shape from the file's first line.
 */
using System;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using AForge.Imaging;
using AForge.Imaging.Filters;

namespace RetroLib
{
    /// <summary>
    /// Docs and cluster classes of retro
    /// </summary>
    // *** Doc Class

    [Serializable()]
    public class DocLab
    {
        /// <summary>
        /// Folder paths set by the four-argument constructor; clusterspath and eocspath are
        /// subfolders of the agora directory.
        /// </summary>
        public string patternspath;
        public string clusterspath;
        public string resultspath;
        public string eocspath;
        public string projectpath;

        /// <summary>
        /// totalShapeNumber is set by LoadClusters; the two tagged counters grow in autoTao when a
        /// cluster gets its first label.
        /// </summary>
        public int totalShapeNumber, taggedShapeNumber, taggedclusterNumber;

        /// <summary>
        /// Not serialized, so after deserialization both lists are null until LoadClusters and the
        /// caller fill them again.
        /// </summary>
        [NonSerialized]
        public ArrayList clusters;
        [NonSerialized]
        public ArrayList ptrOnPatterns;

        #region doc
        /// <summary>
        /// Leaves every field at its default value.
        /// </summary>
        public DocLab()
        {
        }

        public DocLab(string projectfile, string agoradir, string patternsdir, string resultsdir)
        {
            projectpath = projectfile;
            patternspath = patternsdir;
            // Path.Combine keeps the trailing slash, e.g. agoradir "/data/agora" gives
            // "/data/agora/formes/".
            clusterspath = Path.Combine(agoradir, "formes/");
            eocspath = Path.Combine(agoradir, "blocs/");
            resultspath = resultsdir;
        }

        /// <summary>
        /// Rebuilds clusters from the files in drinfo whose name contains "forme"; other files are
        /// skipped. Always returns true.
        /// </summary>
        public bool LoadClusters(DirectoryInfo drinfo)
        {
            int shapeNumber = 0;
            String filename;
            Cluster clus = null;

            clusters = new ArrayList();

            FileInfo[] fi = drinfo.GetFiles();
            foreach (FileInfo file in fi)
            {
                filename = file.FullName;
                if (file.Name.Contains("forme"))
                {
                    clus = new Cluster(filename);
                }
                else
                    clus = null;

                if (clus != null)
                {
                    shapeNumber += clus.shapenumber;
                    // Clusters with no shapes, such as one whose model line could not be read, are
                    // left out of the list.
                    if (clus.shapenumber > 0)
                        clusters.Add(clus);
                }
            }

            // sort clusters by shape number
            IComparer myComparer = new SortbyShapeNumberDesc();
            // Largest clusters come first, so the stopcluster limit in autoTao covers the clusters
            // with the most shapes.
            clusters.Sort(myComparer);
            totalShapeNumber = shapeNumber;
            return true;
        }

        /// <summary>
        /// Linear search by cluster number, returning null when none matches. Expects clusters to
        /// be loaded and non-empty, because the first element is read before the count is checked.
        /// </summary>
        public Cluster getCluster(long noc)
        {
            Cluster cluster = null;
            int i = 0;

            do
            {
                cluster = (Cluster)clusters[i++];
            }
            while ((cluster.cluster_no != noc) && (i < clusters.Count));

            // The last cluster read is tested again, because the loop also ends when the list runs
            // out.
            return (cluster.cluster_no == noc) ? cluster : null;
        }


        /// <summary>
        /// Works on the first stopcluster clusters whose confidence is below 1. For each one it
        /// binarizes the model shape, scores it against every pattern and updates the label, the
        /// possible label and the tagged counters. A progress window stays open for the whole run.
        /// </summary>
        public void autoTao()
        {
            int i = 0, j = 0, nbsimilar = 0;
            Cluster cluster = null;
            Pattern pat;
            double[] similarity = new double[3];
            Pattern[] labeltmp = new Pattern[3];
            double simval;
            Bitmap modelimage = null;
            Bitmap patimage = null;
            SISThreshold fsisthreshold = new SISThreshold();
            Grayscale fgrayscale = new Grayscale(0.2125, 0.7154, 0.0721);
            CompareG comparator;

            string params_file = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "app.param");
            double similarity_threshold;
            int stopcluster;

            // Both values come from app.param beside the executable. Getparam yields 0 for a
            // missing parameter, so a missing stopcluster means no cluster is processed.
            similarity_threshold = Convert.ToDouble(InOutText.Instance().Getparam("shapesimilarity_ocr", params_file));
            stopcluster = Convert.ToInt32(InOutText.Instance().Getparam("stopcluster", params_file));

            MsgForm mf = new MsgForm();
            mf.Show();

            for (; (i < clusters.Count) && (i < stopcluster); i++)
            {
                mf.clusterNbLabel.Text = " Processing cluster " + Convert.ToString(i) + ".";
                mf.Refresh();

                cluster = (Cluster)clusters[i];
                if (cluster.confidence_rate < 1)
                {
                    // Size 0,0 keeps the model at its cropped size. Each using disposes the
                    // previous bitmap once the filter has produced a new one.
                    modelimage = cluster.modelshape.GetImage(0, 0);

                    using (Bitmap loaded = modelimage) modelimage = fgrayscale.Apply(loaded);
                    using (Bitmap gray = modelimage) modelimage = fsisthreshold.Apply(gray);

                    // Top three scores for this cluster and their patterns, with the best in slot
                    // 0.
                    similarity[0] = 0.0;
                    similarity[1] = 0.0;
                    similarity[2] = 0.0;
                    labeltmp[0] = null;
                    labeltmp[1] = null;
                    labeltmp[2] = null;
                    j = 0;
                    for (; j < ptrOnPatterns.Count; j++)
                    {
                        pat = (Pattern)ptrOnPatterns[j];
                        patimage = Bitmap.FromFile(pat.filesname + ".bmp") as Bitmap;
                        AForge.Imaging.Image.FormatImage(ref patimage);
                        
                        // The pattern is scaled to fit inside the model and keeps its aspect
                        // ratio. A 20x30 model and a 40x40 pattern give scale min(0.5, 0.75) =
                        // 0.5, so 20x20. Grayscale and threshold leave the size unchanged, so the
                        // size computed here still holds.
                        float scale = Math.Min(((float)modelimage.Width / patimage.Width), ((float)modelimage.Height / patimage.Height));
                        ResizeNearestNeighbor fresize = new ResizeNearestNeighbor((int)(patimage.Width * scale), (int)(patimage.Height * scale));
              
                        using (Bitmap loaded = patimage) patimage = fgrayscale.Apply(loaded);
                        using (Bitmap gray = patimage) patimage = fsisthreshold.Apply(gray);
                        using (Bitmap binary = patimage) patimage = fresize.Apply(binary);
                        
                        if (patimage != null)
                        {
                            comparator = new CompareG(patimage);
                            // The image returned by Apply is not needed and is disposed at once;
                            // only the Similarity score is kept.
                            comparator.Apply(modelimage).Dispose();
                            simval = comparator.Similarity;
                            patimage.Dispose();
                        }
                        else
                            simval = 0.0;

                        // Only scores above the threshold enter the top three. A new score is
                        // inserted in order, shifting lower entries down and dropping the third.
                        if (simval > similarity_threshold)
                        {
                            nbsimilar++;
                            if (simval > similarity[0])
                            {
                                similarity[2] = similarity[1];
                                labeltmp[2] = labeltmp[1];
                                similarity[1] = similarity[0];
                                labeltmp[1] = labeltmp[0];
                                similarity[0] = simval;
                                labeltmp[0] = (Pattern)ptrOnPatterns[j];
                            }
                            else
                                if (simval > similarity[1])
                                {
                                    similarity[2] = similarity[1];
                                    labeltmp[2] = labeltmp[1];
                                    similarity[1] = simval;
                                    labeltmp[1] = (Pattern)ptrOnPatterns[j];
                                }
                                else
                                    if (simval > similarity[2])
                                    {
                                        similarity[2] = simval;
                                        labeltmp[2] = (Pattern)ptrOnPatterns[j];
                                    }
                        }
                    }
                    // A best score above the current confidence replaces the label, and a cluster
                    // whose confidence was 0 is counted as newly tagged together with its shapes.
                    // Otherwise the best score can still become the possible label if it beats the
                    // stored one.
                    if (similarity[0] > cluster.confidence_rate)
                    {
                        if (cluster.confidence_rate == 0.0)
                        {
                            taggedShapeNumber += cluster.shapenumber;
                            taggedclusterNumber++;
                        }
                        cluster.confidence_rate = similarity[0];
                        cluster.label = labeltmp[0].label;
                        // The second-best pattern becomes the possible label only when it beats
                        // the stored possible label.
                        if (similarity[1] > cluster.confidence_p_label)
                        {
                            cluster.confidence_p_label = similarity[1];
                            cluster.possible_label = labeltmp[1].label;
                        }
                    }
                    else if (similarity[0] > cluster.confidence_p_label)
                    {
                        cluster.confidence_p_label = similarity[0];
                        cluster.possible_label = labeltmp[0].label;
                    }
                    modelimage.Dispose();
                }
            }
            mf.Close();
        }
        #endregion
    }

    /// <summary>
    /// cluster class
    /// </summary>
    // *** Cluster Class

    [Serializable()]
    public class Cluster
    {
        /// <summary>
        /// The label starts as "[n]", where n is the cluster number. InOutText treats that default
        /// form as unlabeled.
        /// </summary>
        public string file;
        public Shape modelshape;
        public string label;
        public double confidence_rate;
        public string possible_label;
        public double confidence_p_label;
        public int cluster_no;
        public int shapenumber;
        public int mergewith;

        #region cluster
        public Cluster(String fileName)
        {
            int l = 1;
            string str = null;

            file = fileName;

            string[] words = fileName.Split('.', '\\', '/');

            str = words.ElementAt(words.Length-2);
            str = str.Substring(5, str.Length - 5);
            cluster_no = Convert.ToInt32(str);
            label = "[" + str + "]";
            confidence_rate = 0.0;
            possible_label = "";
            confidence_p_label = 0.0;
            l = 1;
            try
            {

                // ReadLine counts lines from 1 and returns "E_O_F" past the last line. Because l
                // is incremented during the call, l == 2 marks the first line.
                do
                {
                    str = InOutText.Instance().ReadLine(l++, fileName);
                    if (l == 2)
                    {
                        modelshape = new Shape(str);
                    }
                }
                while (str != "E_O_F");
            }
            catch
            {
                // An error, such as a model line that Shape cannot parse, shows a message box and
                // ends reading.
                MessageBox.Show("Problem when reading agora files (formes) ", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            // For a 3-line file, l is 5 when "E_O_F" comes back, so shapenumber = 5 - 2 = 3, the
            // number of lines. Without a model shape the cluster counts 0 shapes.
            if (modelshape != null)
            {
                shapenumber = l - 2;
            }
            else
                shapenumber = 0;
        }

        /// <summary>
        /// Scores the model shape against a pattern bitmap. The model is cropped and fitted into
        /// the pattern's height and width, and both images are thresholded with SIS. The method
        /// then returns the comparator's Similarity, or -1 if any exception occurs.
        /// </summary>
        public float compareToPattern(Pattern pat)
        {
            float similarity = -1.0F;

            try
            {
                Bitmap modelimage = null;
                Bitmap patimage = null;

                patimage = Bitmap.FromFile(pat.filesname + ".bmp") as Bitmap;
                modelimage = modelshape.GetImage(patimage.Height, patimage.Width);
                CompareG comparator;
                SISThreshold fsisthreshold = new SISThreshold();

                using (Bitmap loaded = patimage) patimage = fsisthreshold.Apply(loaded);
                using (Bitmap model = modelimage) modelimage = fsisthreshold.Apply(model);
  
                if (patimage != null)
                {
                    comparator = new CompareG(patimage);
                    comparator.Apply(modelimage).Dispose();
                    similarity = comparator.Similarity;
                }
            }
            catch
            {
                similarity = -1;
            }
            return similarity;
        }
        #endregion
    }
}
