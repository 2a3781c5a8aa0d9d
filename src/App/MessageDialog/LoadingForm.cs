/*
 * Shows a 123 by 10 pixel, always-on-top tool window, centered on screen, whose client area is
 * filled by one progress bar.
 */
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace App.MessageDialog
{
	internal partial class LoadingForm : Form
	{
		private IContainer components;

		/// <summary>
		/// Public so callers can change its value, which starts at 65.
		/// </summary>
		public ProgressBar progressBar1;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public LoadingForm()
		{
			this.InitializeComponent();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout is suspended while the bar and form are configured.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			ResourceManager resourceManager = new ResourceManager(typeof(LoadingForm));
			this.progressBar1 = new ProgressBar();
			this.SuspendLayout();
			this.progressBar1.Dock = DockStyle.Fill;
			this.progressBar1.Location = new Point(0, 0);
			this.progressBar1.Name = "Gt6bJqG2BC1YnMHv4v.ev2i4POxV(15586)";
			this.progressBar1.Size = new Size(123, 10);
			this.progressBar1.TabIndex = 0;
			this.progressBar1.Value = 65;
			this.AutoScaleBaseSize = new Size(5, 13);
			this.ClientSize = new Size(123, 10);
			this.Controls.Add(this.progressBar1);
			this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			this.Icon = (Icon)resourceManager.GetObject("Gt6bJqG2BC1YnMHv4v.ev2i4POxV(15614)");
			this.Name = "Gt6bJqG2BC1YnMHv4v.ev2i4POxV(15638)";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Gt6bJqG2BC1YnMHv4v.ev2i4POxV(15664)";
			this.TopMost = true;
			this.ResumeLayout(false);
		}
	}
}
