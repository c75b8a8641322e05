/*
 * A fixed modal dialog for turning a shape into a pattern. It shows the shape's image and size,
 * takes a label and a comment, and closes through OK or Cancel. Enter and Escape also work,
 * because AcceptButton and CancelButton are set.
 */
using System.Drawing;
using System.Windows.Forms;


namespace RetroLib
{
	public class AddPatternForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// The picture, size text and both text boxes are public, so the caller can fill them
		/// before showing the dialog and read them after OK.
		/// </summary>
		public System.Windows.Forms.PictureBox ppictureBox;
		public System.Windows.Forms.Label sizeLabel;
		public System.Windows.Forms.TextBox labelBox;
		public System.Windows.Forms.TextBox descriptionBox;
		private System.Windows.Forms.Label labelLabel;
		private System.Windows.Forms.Label descriptionLabel;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public AddPatternForm()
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
			// Child components are freed only on an explicit dispose, never from the finalizer
			// path.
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
            this.ppictureBox = new System.Windows.Forms.PictureBox();
            this.sizeLabel = new System.Windows.Forms.Label();
            this.labelLabel = new System.Windows.Forms.Label();
            this.labelBox = new System.Windows.Forms.TextBox();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.descriptionBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ppictureBox
            // 
            this.ppictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ppictureBox.Location = new System.Drawing.Point(12, 12);
            this.ppictureBox.Name = "ppictureBox";
            this.ppictureBox.Size = new System.Drawing.Size(128, 128);
            this.ppictureBox.TabIndex = 0;
            // 
            // sizeLabel
            // 
            this.sizeLabel.AutoSize = true;
            this.sizeLabel.Location = new System.Drawing.Point(12, 146);
            this.sizeLabel.Name = "sizeLabel";
            this.sizeLabel.Size = new System.Drawing.Size(10, 13);
            this.sizeLabel.TabIndex = 1;
            this.sizeLabel.Text = "-";
            // 
            // labelLabel
            // 
            this.labelLabel.AutoSize = true;
            this.labelLabel.Location = new System.Drawing.Point(152, 12);
            this.labelLabel.Name = "labelLabel";
            this.labelLabel.Size = new System.Drawing.Size(36, 13);
            this.labelLabel.TabIndex = 2;
            this.labelLabel.Text = "Label:";
            // 
            // labelBox
            // 
            this.labelBox.Location = new System.Drawing.Point(152, 30);
            this.labelBox.Name = "labelBox";
            this.labelBox.Size = new System.Drawing.Size(150, 20);
            this.labelBox.TabIndex = 3;
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.AutoSize = true;
            this.descriptionLabel.Location = new System.Drawing.Point(152, 62);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new System.Drawing.Size(54, 13);
            this.descriptionLabel.TabIndex = 4;
            this.descriptionLabel.Text = "Comment:";
            // 
            // descriptionBox
            // 
            this.descriptionBox.Location = new System.Drawing.Point(152, 80);
            this.descriptionBox.Name = "descriptionBox";
            this.descriptionBox.Size = new System.Drawing.Size(150, 20);
            this.descriptionBox.TabIndex = 5;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(146, 150);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 6;
            this.okButton.Text = "OK";
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(227, 150);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 7;
            this.cancelButton.Text = "Cancel";
            // 
            // AddPatternForm
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(314, 185);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.descriptionBox);
            this.Controls.Add(this.descriptionLabel);
            this.Controls.Add(this.labelBox);
            this.Controls.Add(this.labelLabel);
            this.Controls.Add(this.sizeLabel);
            this.Controls.Add(this.ppictureBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddPatternForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Add a pattern";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
