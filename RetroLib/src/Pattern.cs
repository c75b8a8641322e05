/*
 * Loads a pattern's label, description and size from its XML file, but only when the matching .bmp
 * beside it exists. filesname keeps the shared path without extension, and callers add ".bmp" to
 * load the image.
 */
using System;
using System.IO;
using System.Xml;
using System.Windows.Forms;

namespace RetroLib
{
	// pattern ***
	[Serializable()]
		public class Pattern
	{
		public String filesname;
		public String label;
		public String description;
		public int height,width;
		
		#region pattern
		public Pattern(String fileName)
		{
			String patfileName = fileName;
			FileStream fs = null;
			XmlTextReader reader = null;
			// Drops the four-character extension: "p/retro_pattern3.xml" gives "p/retro_pattern3".
			patfileName = patfileName.Remove(patfileName.Length-4);
			filesname = patfileName;
			patfileName += ".bmp";
			// Without the bitmap no XML is read, and label, description and size stay null or 0
			// with no message.
			if(File.Exists(patfileName))
			{
			
				try
				{
					fs = new FileStream(fileName, FileMode.Open);
					reader = new XmlTextReader(fs);
					reader.XmlResolver = null;
					reader.WhitespaceHandling = WhitespaceHandling.None;
					reader.MoveToContent();
					if(reader.Name != "Pattern")  
						throw new ApplicationException("");
			
					reader.Read();
					// Skips a closing tag, so both empty elements and open/close pairs are
					// accepted before the next element.
					if(reader.NodeType == XmlNodeType.EndElement)
						reader.Read();
					if(reader.Name != "Label")  
						throw new ApplicationException("");
					label = Convert.ToString(reader.GetAttribute("ascii"));
			
					reader.Read();
					if(reader.NodeType == XmlNodeType.EndElement)
						reader.Read();
					if(reader.Name != "Description")  
						throw new ApplicationException("");
					description = Convert.ToString(reader.GetAttribute("comment"));
					height = Convert.ToInt32(reader.GetAttribute("height"));
					width = Convert.ToInt32(reader.GetAttribute("width"));

				}
				catch
				{
					MessageBox.Show("Problem when reading pattern files","Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				finally
				{
					if(reader!= null)
						reader.Close();
				}
			}
		}
		public Pattern(){}
		#endregion

	}
}
