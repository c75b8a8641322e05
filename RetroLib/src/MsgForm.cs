/*
 * A small fixed tool window, centered and kept out of the taskbar, that shows "Working..." and a
 * progress line during a long job. autoTao opens it, writes to clusterNbLabel and calls Refresh
 * after each change, then closes it.
 */
using System.Drawing;
using System.Windows.Forms;


namespace RetroLib
{
	public class MsgForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label workingLabel;
		/// <summary>
		/// Public so the caller can write progress text into it.
		/// </summary>
		public System.Windows.Forms.Label clusterNbLabel;
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public MsgForm()
		{
			//
			// Requis pour la prise en charge du concepteur Windows Forms
			//
			InitializeComponent();
		}

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}				
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
            this.workingLabel = new System.Windows.Forms.Label();
            this.clusterNbLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // workingLabel
            // 
            this.workingLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.workingLabel.Location = new System.Drawing.Point(40, 26);
            this.workingLabel.Name = "workingLabel";
            this.workingLabel.Size = new System.Drawing.Size(140, 45);
            this.workingLabel.TabIndex = 3;
            this.workingLabel.Text = "Working...";
            // 
            // clusterNbLabel
            // 
            this.clusterNbLabel.AutoSize = true;
            this.clusterNbLabel.Location = new System.Drawing.Point(33, 95);
            this.clusterNbLabel.Name = "clusterNbLabel";
            this.clusterNbLabel.Size = new System.Drawing.Size(10, 13);
            this.clusterNbLabel.TabIndex = 4;
            this.clusterNbLabel.Text = "-";
            // 
            // MsgForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(214, 150);
            this.Controls.Add(this.clusterNbLabel);
            this.Controls.Add(this.workingLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MsgForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Please Wait...";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
