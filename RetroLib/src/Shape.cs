/*
 * A shape is a rectangle on a page image, given by the image path and the inclusive corners x1,y1
 * to x2,y2. GetImage crops that rectangle from the file and can scale it to fit a requested size.
 * Both Transform methods use GetImage to store the shape as a numbered pattern made of an XML
 * description and a bitmap. TransformInPattern asks the user through a dialog, filters the image
 * according to app.param and adds the new Pattern to the DocLab. TransformInFont writes the pair
 * directly with the label it is given.
 */
using System;
using System.Text;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Linq;
using AForge.Imaging;
using AForge.Imaging.Filters;

namespace RetroLib
{
    /// <summary>
    /// Shape and pattern classes of retro
    /// </summary>
    // *** Shape Class

    [Serializable()]
    public class Shape
    {
        public string imgfile;
        public int x1, y1, x2, y2;

        #region shape

        /// <summary>
        /// Parses "imagefile x1 y1 x2 y2" separated by tabs or spaces, where runs of separators
        /// count as one, so the image path cannot contain spaces. "p1.png 10 20 30 45" gives a box
        /// from (10,20) to (30,45).
        /// </summary>
        public Shape(string textline)
        {
            string[] elements;

            elements = textline.Split(new char[] { '\t', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            imgfile = elements[0];
            x1 = Convert.ToInt32(elements[1]);
            y1 = Convert.ToInt32(elements[2]);
            x2 = Convert.ToInt32(elements[3]);
            y2 = Convert.ToInt32(elements[4]);
            return;
        }

        public void TransformInPattern(DocLab ptr)
        {
            string params_file = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "app.param");
            Bitmap original, shape;
            string fileOut = null;
            FilterResize fresize = null;

            int psize;
            int pformat;

            // pattern_size bounds both sides of the stored pattern, and 0 keeps the cropped size.
            // imagesOutFormat selects the filtering applied before saving.
            psize = Convert.ToInt32(InOutText.Instance().Getparam("pattern_size", params_file));
            pformat = Convert.ToInt32(InOutText.Instance().Getparam("imagesOutFormat", params_file));

            original = this.GetImage(psize, psize);

            AddPatternForm OKCancelDlg = new AddPatternForm();

            // A separately scaled copy fits the dialog's picture box for preview only. original
            // stays at pattern size and is the image that gets saved.
            float scale = Math.Min(((float)OKCancelDlg.ppictureBox.Width / original.Width), ((float)OKCancelDlg.ppictureBox.Height / original.Height));
            fresize = new ResizeNearestNeighbor((int)(original.Width * scale), (int)(original.Height * scale));
            shape = fresize.Apply(original);
            OKCancelDlg.ppictureBox.Image = shape;
            OKCancelDlg.sizeLabel.Text = Convert.ToString(original.Width) + "," + Convert.ToString(original.Height);

            if (OKCancelDlg.ShowDialog() == DialogResult.OK)
            {

                DirectoryInfo drinfo = new DirectoryInfo(ptr.patternspath);
                FileInfo[] fi = drinfo.GetFiles();
                // Each pattern uses two files, XML and BMP, so numbering starts after half the
                // file count and moves on until no XML with that number exists. With 6 files the
                // count starts at 3, so retro_pattern4 is tried first.
                int fileno = fi.Count() / 2;

                do
                {
                    fileno++;
                    fileOut = ptr.patternspath + "/retro_pattern" + fileno;
                }
                while (File.Exists(fileOut + ".xml"));

                FileStream fs = new FileStream(fileOut + ".xml", FileMode.Create);
                XmlTextWriter w = new XmlTextWriter(fs, System.Text.Encoding.Unicode);
                w.Formatting = Formatting.Indented;
                w.WriteStartDocument();
                w.WriteComment("RETRO pattern file");
                w.WriteStartElement("Pattern");
                w.WriteStartElement("Label");
                w.WriteAttributeString("ascii", OKCancelDlg.labelBox.Text);
                w.WriteEndElement();
                w.WriteStartElement("Description");
                w.WriteAttributeString("comment", OKCancelDlg.descriptionBox.Text);
                w.WriteAttributeString("height", Convert.ToString(original.Height));
                w.WriteAttributeString("width", Convert.ToString(original.Width));
                w.WriteAttributeString("originalsize", Convert.ToString((x2 - x1)) + "," + Convert.ToString((y2 - y1)));
                w.WriteEndElement();
                w.WriteEndElement();

                w.Close();

                /* appliquer le filtrage sur l'image */
                if (original.PixelFormat != System.Drawing.Imaging.PixelFormat.Format8bppIndexed)
                {
                    Grayscale fgrayscale = new Grayscale(0.2125, 0.7154, 0.0721);
                    original = fgrayscale.Apply(original);
                }

                // A value of 1 binarizes with SIS's automatic threshold, and a value above 24 is
                // used as a fixed threshold byte. Any other value leaves the grayscale image.
                if (pformat == 1)
                {
                    SISThreshold fsisthreshold = new SISThreshold();
                    original = fsisthreshold.Apply(original);
                }
                if (pformat > 24)
                {
                    Threshold fthreshold = new Threshold((byte)pformat);
                    original = fthreshold.Apply(original);
                }

                original.Save(fileOut + ".bmp", System.Drawing.Imaging.ImageFormat.Bmp);

                // Reloads the pattern from the files just written and appends it to the document's
                // list, which must already exist.
                Pattern pat = new Pattern(fileOut + ".xml");
                if (pat != null)
                    ptr.ptrOnPatterns.Add(pat);
            }
            OKCancelDlg.Dispose();
            shape.Dispose();

            return;
        }

        /// <summary>
        /// Writes the shape as a numbered pattern in fontpath, creating the folder when needed,
        /// with no dialog or filtering. The label and comment come from the arguments.
        /// </summary>
        public void TransformInFont(string fontpath, string comment,  string fontlabel)
        {
            string params_file = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "app.param");
            Bitmap image;
            string fileOut = null;

            int psize;

            psize = Convert.ToInt32(InOutText.Instance().Getparam("pattern_size", params_file));

            image = this.GetImage(psize, psize);

            if (!Directory.Exists(fontpath))
            {
                Directory.CreateDirectory(fontpath);
            }

            DirectoryInfo drinfo = new DirectoryInfo(fontpath);
            FileInfo[] fi = drinfo.GetFiles();
            int fileno = fi.Count() / 2;

            do
            {
                fileno++;
                fileOut = fontpath + "/retro_pattern" + fileno;
            }
            while (File.Exists(fileOut + ".xml"));

            FileStream fs = new FileStream(fileOut + ".xml", FileMode.Create);
            XmlTextWriter w = new XmlTextWriter(fs, System.Text.Encoding.Unicode);
            w.Formatting = Formatting.Indented;
            w.WriteStartDocument();
            w.WriteComment("RETRO pattern file");
            w.WriteStartElement("Pattern");
            w.WriteStartElement("Label");

            w.WriteAttributeString("ascii", fontlabel);

            w.WriteEndElement();
            w.WriteStartElement("Description");
            w.WriteAttributeString("comment", comment);
            w.WriteAttributeString("height", Convert.ToString(image.Height));
            w.WriteAttributeString("width", Convert.ToString(image.Width));
            w.WriteAttributeString("originalsize", Convert.ToString((x2 - x1)) + "," + Convert.ToString((y2 - y1)));
            w.WriteEndElement();
            w.WriteEndElement();

            w.Close();

            image.Save(fileOut + ".bmp", System.Drawing.Imaging.ImageFormat.Bmp);

            return;
        }



        /// <summary>
        /// Returns the shape's pixels as a new bitmap. Size 0,0 keeps the cropped size; otherwise
        /// the crop is scaled by the smaller of width/w and height/h, so it fits and keeps its
        /// aspect ratio. A 20x40 crop and a 32x32 request give min(1.6, 0.8) = 0.8, so 16x32. On
        /// any failure a blank bitmap of the requested size is returned.
        /// </summary>
        public System.Drawing.Bitmap GetImage(int height, int width)
        {
            Bitmap image = null;
            FilterResize fresize = null;
            Crop fcrop = null;

            try
            {
                image = Bitmap.FromFile(imgfile) as Bitmap;
                AForge.Imaging.Image.FormatImage(ref image);

                // A box overhanging an edge is shifted back inside with its size kept, and the
                // shifted corners are stored in the fields. For example, x1 = -3, x2 = 10 becomes
                // x1 = 0, x2 = 13.
                if (x1 < 0)
                {
                    x2 -= x1;
                    x1 = 0;
                }
                if (x2 > image.Width)
                {
                    x1 -= (x2 - image.Width);
                    x2 = image.Width;
                }
                if (y1 < 0)
                {
                    y2 -= y1;
                    y1 = 0;
                }
                if (y2 > image.Height)
                {
                    y1 -= (y2 - image.Height);
                    y2 = image.Height;
                }

                // Corners are inclusive, hence the +1: x1 = 10 and x2 = 30 give a width of 21.
                fcrop = new Crop(new Rectangle(x1, y1, x2 - x1 + 1, y2 - y1 + 1));
                using (Bitmap loaded = image) image = fcrop.Apply(loaded);

                if ((height != 0) || (width != 0))
                {
                    float scale = Math.Min(((float)width / image.Width), ((float)height / image.Height));
                    fresize = new ResizeNearestNeighbor((int)(image.Width * scale), (int)(image.Height * scale));
                    using (Bitmap cropped = image) image = fresize.Apply(cropped);
                }
            }
            catch
            {
                image = new Bitmap(width, height);
            }

            return (image);
        }
        #endregion
    }
}
