/*
 * Shows one help page in a window filled by a WebBrowser: setting UrlString navigates to it,
 * reading it gives the loaded Url or an empty string before any page, and the title is set from a
 * translated text on Load.
 */
using System;
using System.Windows.Forms;

namespace CommissioningCommon
{
	/// <summary>A window that shows a help page (a file path or a URL).</summary>
	public class HelpContainingForm : Form
	{
		private System.ComponentModel.IContainer components = null;
		private WebBrowser browser;

		public HelpContainingForm()
		{
			InitializeComponent();
		}

		/// <summary>The page shown.</summary>
		public string UrlString
		{
			get { return browser.Url == null ? "" : browser.Url.ToString(); }
			set { browser.Navigate(value); }
		}

		private void HelpContainingForm_Load(object sender, EventArgs e)
		{
			Text = T.Get("%COMMON.HELP%", "Help");
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.browser = new System.Windows.Forms.WebBrowser();
			this.SuspendLayout();
			// 
			// browser
			// 
			this.browser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.browser.Name = "browser";
			this.browser.TabIndex = 0;
			// 
			// HelpContainingForm
			// 
			this.ClientSize = new System.Drawing.Size(800, 600);
			this.Controls.Add(this.browser);
			this.Name = "HelpContainingForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Load += new System.EventHandler(this.HelpContainingForm_Load);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
