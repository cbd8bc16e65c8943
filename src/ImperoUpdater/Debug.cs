/*
 * Update console: a fixed tool window without a control box, with a checked list, a progress bar
 * and four labels placed by InitializeComponent. The controls are public fields, so other code,
 * such as the update test reading lista, can read and write them directly.
 */
using System;
using System.Windows.Forms;

namespace ImperoUpdater
{
	/// <summary>
	/// Console di output dell'aggiornamento.
	/// </summary>
	public class Debug : System.Windows.Forms.Form
	{
		public System.Windows.Forms.CheckedListBox lista;
		public System.Windows.Forms.ProgressBar prgBar;
		public System.Windows.Forms.Label lblTotale;
		public System.Windows.Forms.Label lblFile;
		public System.Windows.Forms.Label lblScaricati;
		public System.Windows.Forms.Label lblDaScaricare;

		/// <summary>
		/// Costruttore.
		/// </summary>
		public Debug()
		{
			// The control fields stay null until this call creates them.
			InitializeComponent();
		}

		#region Codice generato da Visual Studio .NET
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lista = new System.Windows.Forms.CheckedListBox();
			this.prgBar = new System.Windows.Forms.ProgressBar();
			this.lblTotale = new System.Windows.Forms.Label();
			this.lblFile = new System.Windows.Forms.Label();
			this.lblScaricati = new System.Windows.Forms.Label();
			this.lblDaScaricare = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lista
			// 
			this.lista.Location = new System.Drawing.Point(8, 8);
			this.lista.Name = "lista";
			this.lista.Size = new System.Drawing.Size(274, 64);
			this.lista.TabIndex = 0;
			// 
			// lblTotale
			// 
			this.lblTotale.Location = new System.Drawing.Point(8, 78);
			this.lblTotale.Name = "lblTotale";
			this.lblTotale.Size = new System.Drawing.Size(80, 16);
			this.lblTotale.TabIndex = 1;
			// 
			// lblFile
			// 
			this.lblFile.Location = new System.Drawing.Point(96, 78);
			this.lblFile.Name = "lblFile";
			this.lblFile.Size = new System.Drawing.Size(186, 16);
			this.lblFile.TabIndex = 2;
			// 
			// prgBar
			// 
			this.prgBar.Location = new System.Drawing.Point(8, 98);
			this.prgBar.Name = "prgBar";
			this.prgBar.Size = new System.Drawing.Size(274, 16);
			this.prgBar.TabIndex = 3;
			// 
			// lblScaricati
			// 
			this.lblScaricati.Location = new System.Drawing.Point(8, 120);
			this.lblScaricati.Name = "lblScaricati";
			this.lblScaricati.Size = new System.Drawing.Size(130, 16);
			this.lblScaricati.TabIndex = 4;
			// 
			// lblDaScaricare
			// 
			this.lblDaScaricare.Location = new System.Drawing.Point(152, 120);
			this.lblDaScaricare.Name = "lblDaScaricare";
			this.lblDaScaricare.Size = new System.Drawing.Size(130, 16);
			this.lblDaScaricare.TabIndex = 5;
			// 
			// Debug
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(290, 164);
			this.ControlBox = false;
			this.Controls.Add(this.lista);
			this.Controls.Add(this.lblTotale);
			this.Controls.Add(this.lblFile);
			this.Controls.Add(this.prgBar);
			this.Controls.Add(this.lblScaricati);
			this.Controls.Add(this.lblDaScaricare);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "Debug";
			this.Text = "Console di aggiornamento";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
