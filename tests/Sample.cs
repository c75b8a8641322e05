using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using RetroLib;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RetroTests
{
    // The example's sample: its formes name the page image relative to the project's root.
    static class Sample
    {
        // The library reads app.param beside the running executable: here the test host, which
        // does not run from the test output folder where the build puts app.param.
        static Sample()
        {
            string host = Path.GetDirectoryName(Application.ExecutablePath);
            if (host.TrimEnd('/') != AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/'))
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "app.param"), Path.Combine(host, "app.param"), true);
        }

        public static string Root()
        {
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "RETRO.sln")))
                dir = dir.Parent;
            Directory.SetCurrentDirectory(dir.FullName);
            return dir.FullName;
        }

        public static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static DocLab Load(string patternsdir = null)
        {
            string sample = Path.Combine(Root(), "RetroLib/example/sample");
            DocLab doc = new DocLab(Path.Combine(TempDir(), "sample.retro"), Path.Combine(sample, "agora"), patternsdir ?? Path.Combine(sample, "patterns"), TempDir());
            doc.LoadClusters(new DirectoryInfo(doc.clusterspath));
            doc.ptrOnPatterns = new ArrayList();
            foreach (string f in Directory.GetFiles(doc.patternspath, "*.xml"))
                doc.ptrOnPatterns.Add(new Pattern(f));
            return doc;
        }
    }
}
