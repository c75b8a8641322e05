using System;
using System.IO;
using System.Windows.Forms;
using RetroLib;
using WeifenLuo.WinFormsUI;

namespace RETRO
{
	static class Program
	{
		/// <summary>
		/// Opens the project file given as argument, if any, and shows its statistics in the main window.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			DocLab doc = null;
			if (args.Length > 0)
			{
				doc = (DocLab)SerialisationTools.Deserialisation(args[0]);
				doc.LoadClusters(new DirectoryInfo(doc.clusterspath));
			}

			Form mainForm = new Form();
			mainForm.Text = "RETRO";
			mainForm.ClientSize = new System.Drawing.Size(800, 600);
			DockPanel dockPanel = new DockPanel();
			dockPanel.Dock = DockStyle.Fill;
			mainForm.Controls.Add(dockPanel);

			StatisticsPane statisticsPane = new StatisticsPane();
			statisticsPane.Show(dockPanel);
			statisticsPane.UpdateData(doc);

			Application.Run(mainForm);
		}
	}
}
