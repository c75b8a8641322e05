/*
 * Text, parameter and XML conversion helpers shared through a single instance. Each file method
 * catches its own errors, shows a message box and returns a fallback ("", false or 0) instead of
 * throwing, so callers must check results. ReadLine gives line-by-line access with the "B_O_F" and
 * "E_O_F" markers that Cluster relies on, and Getparam reads numeric settings from the RETRO
 * parameter file. The two Generate methods turn a "bloc" XML file of lines, words and cc elements
 * into ALTO- or TEI-style text by looking up each cc's cluster label in a DocLab.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Text;
using System.Linq;

namespace RetroLib
{
	/// <summary>
	/// generic I/O class 
	/// singleton
	/// </summary>
	public class InOutText
	{
		private InOutText()
		{
		}

		/// <summary>
		/// Created once when the class is initialized; Instance always returns this object.
		/// </summary>
		private static readonly InOutText _instance = new InOutText();

		public  static InOutText Instance()
		{
			return _instance;
		}

		/// <summary>
		/// Joins all lines without a separator, so line breaks are lost: lines "ab" and "cd" give
		/// "abcd". On error it returns whatever was read so far.
		/// </summary>
		public string ReadFile(string fileName)
		{
			string content = "";
			try
			{
				StreamReader sr = File.OpenText(fileName);
				while (!sr.EndOfStream)
				{
					content += sr.ReadLine();
				}
				sr.Close();
				return (content);
			}
			catch
			{
				MessageBox.Show("Problem when reading files","Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return (content);
			}
		}

		/// <summary>
		/// Returns line lineno, counted from 1, by reopening the file and skipping lineno - 1
		/// lines. An argument of 0 gives "B_O_F", and a number past the last line gives "E_O_F".
		/// </summary>
		public string ReadLine(int lineno, string fileName)
		{
			int noline = 1;
			string linecontent = "";
			if (lineno == 0)
				return ("B_O_F");

			try
			{
				StreamReader sr = File.OpenText(fileName);
				// noline is compared before it is incremented, so lineno 1 skips nothing and
				// lineno 3 skips two lines. In a 2-line file, lineno 3 skips both lines, finds the
				// stream ended and returns "E_O_F".
				while (!sr.EndOfStream && (noline++ < lineno))
					sr.ReadLine();

				if (sr.EndOfStream)
					linecontent = "E_O_F";
				else
					linecontent = sr.ReadLine();

				sr.Close();

				return (linecontent);
			}
			catch
			{
				MessageBox.Show("Problem when reading files","Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return (linecontent);
			}
		}

		/// <summary>
		/// Creates or overwrites fileName with content plus a line break, and returns false after a
		/// message box on failure.
		/// </summary>
		public bool SaveFile(string fileName,string content) 
		{
			try
			{	
				StreamWriter txtfile  = File.CreateText(fileName);
				txtfile.WriteLine(content);
				txtfile.Flush();
                txtfile.Close();
				return true;
			}
			catch
			{
				MessageBox.Show("Problem when writing files","Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}
		}

		/// <summary>
		/// Appends content plus a line break, creating the file when it does not exist.
		/// </summary>
		public bool SaveLine(string fileName, string content)
		{
			try
			{	
				StreamWriter txtfile = File.AppendText(fileName);
				txtfile.WriteLine(content);
				txtfile.Flush();
				txtfile.Close();
				return true;
			}
			catch
			{
				MessageBox.Show("Problem when writng files","Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}
		}

        /// <summary>
        /// Returns the value attribute of the first element named paramname, in an XML file whose
        /// root is RETRO, as a double parsed with the current culture. A missing file, element or
        /// attribute gives 0 silently. A wrong root or an unparsable value gives 0 after a message
        /// box.
        /// </summary>
        public double Getparam(string paramname, string fileName)
        {
            double val = 0;
            bool found = false;
            FileStream fs = null;
            XmlTextReader reader = null;

            if (File.Exists(fileName))
            {
                try
                {
                    fs = new FileStream(fileName, FileMode.Open);
                    reader = new XmlTextReader(fs);
                    // External resources are not resolved and whitespace nodes are dropped, so
                    // Read steps only over markup.
                    reader.XmlResolver = null;
                    reader.WhitespaceHandling = WhitespaceHandling.None;
                    reader.MoveToContent();
                    if (reader.Name != "RETRO")
                        throw new ApplicationException("");

                    while (!reader.EOF)
                    {
                        reader.Read();
                        if (reader.Name == paramname)
                        {
                            found = true;
                            string str = reader.GetAttribute("value");
                            val = Convert.ToDouble(str);
                        }
                        // Stops at the first match, so later elements with the same name are
                        // ignored.
                        if (found == true)
                            break;
                    }
                }
                catch
                {
                    MessageBox.Show("Problem when reading parameters", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                finally
                {
                    if (reader != null)
                        reader.Close();
                }
            }
            return val;
        }

        /// <summary>
        /// Converts a "bloc" XML file into an ALTO-style TextBlock written into altopath and named
        /// after the input's base name. Returns how many cc elements resolved to a labeled cluster.
        /// The result is 0 when the input is missing or any error occurs, and the output folder is
        /// created in either case.
        /// </summary>
        public long GenerateALTOBlock(string fileIn, string altopath, DocLab ptrdoc)
        {
            long cluster_no;
            int totalShapeNumber = 0;
            string fileOut, content = "";
            Cluster cluster = null;

            string[] words = fileIn.Split('.', '\\', '/');
            // For fileIn "/in/blocs/bloc7.xml" the words end with "bloc7", "xml", so fileOut is
            // altopath + "/bloc7.xml".
            fileOut = altopath + "/" + words.ElementAt(words.Length - 2) + ".xml";

            if (!Directory.Exists(altopath))
            {
                Directory.CreateDirectory(altopath);
            }

            if (File.Exists(fileIn))
            {
                FileStream fsin = null;
                FileStream fsout = null;
                XmlTextReader reader = null;
                XmlTextWriter wr = null;

                try
                {
                    fsout = new FileStream(fileOut, FileMode.Create);
                    wr = new XmlTextWriter(fsout, System.Text.Encoding.Unicode);
                    wr.Formatting = Formatting.Indented;

                    wr.WriteStartDocument();
                    wr.WriteComment("Retro => Alto text block");

                    fsin = new FileStream(fileIn, FileMode.Open);
                    reader = new XmlTextReader(fsin);
                    reader.XmlResolver = null;
                    reader.WhitespaceHandling = WhitespaceHandling.None;
                    reader.MoveToContent();
                    if (reader.Name != "bloc")
                        throw new ApplicationException("");

                    wr.WriteStartElement("TextBlock");
                    wr.WriteAttributeString("Image", reader.GetAttribute("name"));
                    wr.WriteAttributeString("Position", reader.GetAttribute("coord"));

                    // Walks every node. A closing ligne writes the accumulated text as one
                    // TextLine and clears it, and an opening mot adds a space only between words.
                    // Each opening cc adds its cluster's label, or "*" when the cluster is missing
                    // or unlabeled. For words (cc 1, cc 2) and (cc 3), with clusters 1 and 2
                    // labeled "a" and "b" and cluster 3 unlabeled, Content is "ab *" and the count
                    // grows by 2.
                    while (!reader.EOF)
                    {
                        reader.Read();
                        switch (reader.Name)
                        {
                            case "ligne":
                                if (reader.NodeType == XmlNodeType.EndElement)
                                {
                                    wr.WriteStartElement("TextLine");
                                    wr.WriteAttributeString("Content", content);
                                    wr.WriteEndElement();
                                    content = "";
                                }
                                break;
                            case "mot":
                                if (content.Length > 0 && reader.IsStartElement())
                                    content += " ";
                                break;
                            case "cc":
                                if (reader.IsStartElement())
                                {
                                    cluster_no = Convert.ToInt32(reader.GetAttribute("value"));
                                    cluster = ptrdoc.getCluster(cluster_no);
                                    // A label equal to "[n]" is the default set by the Cluster
                                    // constructor, meaning no pattern has been assigned.
                                    if (cluster != null && cluster.label != "[" + Convert.ToString(cluster.cluster_no) + "]")
                                    {
                                        content += cluster.label;
                                        totalShapeNumber++;
                                    }
                                    else
                                        content += "*";
                                }
                                break;
                        }

                    }
                    // Closes TextBlock. The reader and writer are closed in finally whether or not
                    // conversion succeeded.
                    wr.WriteEndElement();
                }
                catch
                {
                    totalShapeNumber = 0;
                }
                finally
                {
                    if (reader != null)
                        reader.Close();
                    if (wr != null)
                        wr.Close();
                }
            }
            return (totalShapeNumber);
        }

        /// <summary>
        /// Same walk as GenerateALTOBlock, but writes a TEI-style p element with one lb per line.
        /// The text is element content instead of an attribute.
        /// </summary>
        public long GenerateTeiRBlock(string fileIn, string teipath, DocLab ptrdoc)
        {
            long cluster_no=0;
            int totalShapeNumber = 0;
            string fileOut, content = "";
            Cluster cluster = null;

            string[] words = fileIn.Split('.', '\\', '/');
            fileOut = teipath + "/" + words.ElementAt(words.Length - 2) + ".xml";

            if (!Directory.Exists(teipath))
            {
                Directory.CreateDirectory(teipath);
            }

            if (File.Exists(fileIn))
            {
                FileStream fsin = null;
                FileStream fsout = null;
                XmlTextReader reader = null;
                XmlTextWriter wr = null;

                try
                {
                    fsout = new FileStream(fileOut, FileMode.Create);
                    wr = new XmlTextWriter(fsout, System.Text.Encoding.Unicode);
                    wr.Formatting = Formatting.Indented;

                    wr.WriteStartDocument();
                    wr.WriteComment("Retro => Alto text block");

                    fsin = new FileStream(fileIn, FileMode.Open);
                    reader = new XmlTextReader(fsin);
                    reader.XmlResolver = null;
                    reader.WhitespaceHandling = WhitespaceHandling.None;
                    reader.MoveToContent();
                    if (reader.Name != "bloc")
                        throw new ApplicationException("");

                    wr.WriteStartElement("p");
                    wr.WriteAttributeString("Image", reader.GetAttribute("name"));
                    wr.WriteAttributeString("Position", reader.GetAttribute("coord"));

                    while (!reader.EOF)
                    {
                        reader.Read();
                        switch (reader.Name)
                        {
                            case "ligne":
                                if (reader.NodeType == XmlNodeType.EndElement)
                                {
                                    wr.WriteStartElement("lb");
                                    wr.WriteString(content);
                                    wr.WriteEndElement();
                                    content = "";
                                }
                                break;
                            case "mot":
                                if (content.Length > 0 && reader.IsStartElement())
                                    content += " ";
                                break;
                            case "cc":
                                if (reader.IsStartElement())
                                {
                                    cluster_no = Convert.ToInt32(reader.GetAttribute("value"));
                                    cluster = ptrdoc.getCluster(cluster_no);
                                    if (cluster != null && cluster.label != "[" + Convert.ToString(cluster.cluster_no) + "]")
                                    {
                                        content += cluster.label;
                                        totalShapeNumber++;
                                    }
                                    else
                                        content += "*";
                                }
                                break;
                        }

                    }
                    wr.WriteEndElement();
                }
                catch
                {
                    totalShapeNumber = 0;
                }
                finally
                {
                    if (reader != null)
                        reader.Close();
                    if (wr != null)
                        wr.Close();
                }
            }
            return (totalShapeNumber);
        }
    }
}
