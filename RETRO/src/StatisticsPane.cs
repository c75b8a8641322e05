/*
 * A dockable, floatable pane that shows statistics for a DocLab project: its project, cluster, EoC
 * and result paths, the number of clusters, shapes and tagged clusters, and the transcription
 * percentage. InitializeComponent lays out caption labels beside value labels, with every value
 * label starting as "?". UpdateData fills the value labels from a DocLab, or puts them all back to
 * "?" when it is given null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RetroLib;

namespace RETRO
{
	public class StatisticsPane : WeifenLuo.WinFormsUI.Content
	{
		/// <summary>
		/// Each caption label is paired with a value label whose name adds an "n"; UpdateData only
		/// ever changes the value labels.
		/// </summary>
		private System.Windows.Forms.Label eocLabel;
		private System.Windows.Forms.Label eocnLabel;
		private System.Windows.Forms.Label projectLabel;
		private System.Windows.Forms.Label clusterLabel;
		private System.Windows.Forms.Label shapeLabel;
		private System.Windows.Forms.Label transLabel;
		private System.Windows.Forms.Label projectnLabel;
		private System.Windows.Forms.Label clusternLabel;
		private System.Windows.Forms.Label shapenLabel;
		private System.Windows.Forms.Label transnLabel;
		private System.Windows.Forms.Label agoraFoldernLabel;
		private System.Windows.Forms.Label agoraFolderLabel;
		private System.Windows.Forms.Label resultnLabel;
		private System.Windows.Forms.Label resultLabel;
		private System.Windows.Forms.Label taggedClusternLabel;
		private System.Windows.Forms.Label taggedClusterLabel;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		//=================================================================================================
		//  Конструктор
		//=================================================================================================
		public StatisticsPane()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		//=================================================================================================
		//  Clean up any resources being used.
		//=================================================================================================
		protected override void Dispose(bool disposing)
		{
			// components stays null unless the designer adds non-control components, so the null
			// check is required.
			if (disposing && (components != null)){
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		//=================================================================================================
		//  Панель статистики;
		//=================================================================================================
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatisticsPane));
			eocLabel = new System.Windows.Forms.Label();
			eocnLabel = new System.Windows.Forms.Label();
			projectLabel = new System.Windows.Forms.Label();
			clusterLabel = new System.Windows.Forms.Label();
			shapeLabel = new System.Windows.Forms.Label();
			transLabel = new System.Windows.Forms.Label();
			projectnLabel = new System.Windows.Forms.Label();
			clusternLabel = new System.Windows.Forms.Label();
			shapenLabel = new System.Windows.Forms.Label();
			transnLabel = new System.Windows.Forms.Label();
			agoraFoldernLabel = new System.Windows.Forms.Label();
			agoraFolderLabel = new System.Windows.Forms.Label();
			resultnLabel = new System.Windows.Forms.Label();
			resultLabel = new System.Windows.Forms.Label();
			taggedClusternLabel = new System.Windows.Forms.Label();
			taggedClusterLabel = new System.Windows.Forms.Label();
			SuspendLayout();
			//eocLabel
			eocLabel.Location = new System.Drawing.Point(12, 76);
			eocLabel.Name = "eocLabel";
			eocLabel.Size = new System.Drawing.Size(124, 15);
			eocLabel.TabIndex = 21;
			eocLabel.Text = "EoC:";
			//eocnLabel
			eocnLabel.AutoSize = true;
			eocnLabel.Location = new System.Drawing.Point(67, 76);
			eocnLabel.Name = "eocnLabel";
			eocnLabel.Size = new System.Drawing.Size(13, 13);
			eocnLabel.TabIndex = 22;
			eocnLabel.Text = "?";
			//projectLabel
			projectLabel.AutoSize = true;
			projectLabel.Location = new System.Drawing.Point(12, 20);
			projectLabel.Name = "projectLabel";
			projectLabel.Size = new System.Drawing.Size(43, 13);
			projectLabel.TabIndex = 23;
			projectLabel.Text = "Project:";
			//clusterLabel
			clusterLabel.AutoSize = true;
			clusterLabel.Location = new System.Drawing.Point(12, 140);
			clusterLabel.Name = "clusterLabel";
			clusterLabel.Size = new System.Drawing.Size(98, 13);
			clusterLabel.TabIndex = 24;
			clusterLabel.Text = "Number of clusters:";
			//shapeLabel
			shapeLabel.AutoSize = true;
			shapeLabel.Location = new System.Drawing.Point(12, 172);
			shapeLabel.Name = "shapeLabel";
			shapeLabel.Size = new System.Drawing.Size(96, 13);
			shapeLabel.TabIndex = 25;
			shapeLabel.Text = "Number of shapes:";
			//transLabel
			transLabel.AutoSize = true;
			transLabel.Location = new System.Drawing.Point(12, 233);
			transLabel.Name = "transLabel";
			transLabel.Size = new System.Drawing.Size(137, 13);
			transLabel.TabIndex = 26;
			transLabel.Text = "Percentage of transcription:";
			//projectnLabel
			projectnLabel.AutoSize = true;
			projectnLabel.Location = new System.Drawing.Point(67, 20);
			projectnLabel.Name = "projectnLabel";
			projectnLabel.Size = new System.Drawing.Size(13, 13);
			projectnLabel.TabIndex = 27;
			projectnLabel.Text = "?";
			//clusternLabel
			clusternLabel.AutoSize = true;
			clusternLabel.Location = new System.Drawing.Point(193, 140);
			clusternLabel.Name = "clusternLabel";
			clusternLabel.Size = new System.Drawing.Size(13, 13);
			clusternLabel.TabIndex = 28;
			clusternLabel.Text = "?";
			//shapenLabel
			shapenLabel.AutoSize = true;
			shapenLabel.Location = new System.Drawing.Point(193, 172);
			shapenLabel.Name = "shapenLabel";
			shapenLabel.Size = new System.Drawing.Size(13, 13);
			shapenLabel.TabIndex = 29;
			shapenLabel.Text = "?";
			//transnLabel
			transnLabel.AutoSize = true;
			transnLabel.Location = new System.Drawing.Point(193, 233);
			transnLabel.Name = "transnLabel";
			transnLabel.Size = new System.Drawing.Size(13, 13);
			transnLabel.TabIndex = 30;
			transnLabel.Text = "?";
			//agoraFoldernLabel
			agoraFoldernLabel.AutoSize = true;
			agoraFoldernLabel.Location = new System.Drawing.Point(67, 47);
			agoraFoldernLabel.Name = "agoraFoldernLabel";
			agoraFoldernLabel.Size = new System.Drawing.Size(13, 13);
			agoraFoldernLabel.TabIndex = 32;
			agoraFoldernLabel.Text = "?";
			//agoraFolderLabel
			agoraFolderLabel.AutoSize = true;
			agoraFolderLabel.Location = new System.Drawing.Point(12, 47);
			agoraFolderLabel.Name = "agoraFolderLabel";
			agoraFolderLabel.Size = new System.Drawing.Size(47, 13);
			agoraFolderLabel.TabIndex = 31;
			agoraFolderLabel.Text = "Clusters:";
			//resultnLabel
			resultnLabel.AutoSize = true;
			resultnLabel.Location = new System.Drawing.Point(67, 101);
			resultnLabel.Name = "resultnLabel";
			resultnLabel.Size = new System.Drawing.Size(13, 13);
			resultnLabel.TabIndex = 34;
			resultnLabel.Text = "?";
			//resultLabel
			resultLabel.Location = new System.Drawing.Point(12, 101);
			resultLabel.Name = "resultLabel";
			resultLabel.Size = new System.Drawing.Size(124, 15);
			resultLabel.TabIndex = 33;
			resultLabel.Text = "Result:";
			//taggedClusternLabel
			taggedClusternLabel.AutoSize = true;
			taggedClusternLabel.Location = new System.Drawing.Point(193, 202);
			taggedClusternLabel.Name = "taggedClusternLabel";
			taggedClusternLabel.Size = new System.Drawing.Size(13, 13);
			taggedClusternLabel.TabIndex = 36;
			taggedClusternLabel.Text = "?";
			//taggedClusterLabel
			taggedClusterLabel.AutoSize = true;
			taggedClusterLabel.Location = new System.Drawing.Point(12, 202);
			taggedClusterLabel.Name = "taggedClusterLabel";
			taggedClusterLabel.Size = new System.Drawing.Size(86, 13);
			taggedClusterLabel.TabIndex = 35;
			taggedClusterLabel.Text = "Tagged clusters:";
			//StatisticsPane
			AllowedStates = WeifenLuo.WinFormsUI.ContentStates.DockableWindow | WeifenLuo.WinFormsUI.ContentStates.Float;
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			ClientSize = new System.Drawing.Size(270, 341);
			Controls.Add(taggedClusternLabel);
			Controls.Add(taggedClusterLabel);
			Controls.Add(resultnLabel);
			Controls.Add(resultLabel);
			Controls.Add(agoraFoldernLabel);
			Controls.Add(agoraFolderLabel);
			Controls.Add(transnLabel);
			Controls.Add(shapenLabel);
			Controls.Add(clusternLabel);
			Controls.Add(projectnLabel);
			Controls.Add(transLabel);
			Controls.Add(shapeLabel);
			Controls.Add(clusterLabel);
			Controls.Add(projectLabel);
			Controls.Add(eocnLabel);
			Controls.Add(eocLabel);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			HideOnClose = true;
			Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			MaximizeBox = false;
			MinimizeBox = false;
			MinimumSize = new System.Drawing.Size(276, 280);
			Name = "StatisticsPane";
			ShowHint = WeifenLuo.WinFormsUI.DockState.DockLeft;
			ShowInTaskbar = false;
			Text = "Statistics";
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion

		#region === Обновить данные панели ===
		//=================================================================================================
		//  Обновить данные панели
		//=================================================================================================
		public void UpdateData(DocLab doclabdata){
			// A null DocLab resets the display to the same "?" placeholders the designer sets.
			if (doclabdata != null) {
				// The pane captures the mouse and shows a wait cursor while the labels are filled,
				// then restores both afterwards.
				Capture = true;
				Cursor = Cursors.WaitCursor;

				projectnLabel.Text = doclabdata.projectpath;
				agoraFoldernLabel.Text = doclabdata.clusterspath;
				eocnLabel.Text = doclabdata.eocspath;
				resultnLabel.Text = doclabdata.resultspath;

				clusternLabel.Text = Convert.ToString(doclabdata.clusters.Count);
				shapenLabel.Text = Convert.ToString(doclabdata.totalShapeNumber);
				taggedClusternLabel.Text = Convert.ToString(doclabdata.taggedclusterNumber);
				// This guards against dividing by zero. The 100f factor makes the division
				// floating-point, so 37 tagged of 148 shapes gives 25.00 rather than a truncated
				// integer result.
				if (doclabdata.totalShapeNumber != 0) {
					transnLabel.Text = (100f*doclabdata.taggedShapeNumber/doclabdata.totalShapeNumber).ToString("F2");
				} else {
					transnLabel.Text = "?";
				}

				Cursor = Cursors.Arrow;
				Capture = false;

			} else {
				projectnLabel.Text = "?";
				agoraFoldernLabel.Text = "?";
				eocnLabel.Text = "?";
				resultnLabel.Text = "?";
				clusternLabel.Text = "?";
				shapenLabel.Text = "?";
				// The chained assignment sets both labels to "?".
				taggedClusternLabel.Text  = transnLabel.Text  = "?";
			}
		}
		#endregion

		#region === Цвета ===
		/// <summary>
		/// Four fixed colours: red, green and blue at intensity 192, and a mid grey.
		/// </summary>
		private static Color[] colors = {Color.FromArgb(192, 0, 0),
										 Color.FromArgb(0, 192, 0),
										 Color.FromArgb(0, 0, 192),
										 Color.FromArgb(128, 128, 128)};
		#endregion

	}
}
