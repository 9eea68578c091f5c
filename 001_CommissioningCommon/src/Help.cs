using System.IO;
using System.Windows.Forms;
using Plugin;

namespace CommissioningCommon
{
	/// <summary>
	/// The help pages of a plug-in: DefaultPage in the language LanguageID, looked up in the
	/// program's Help\&lt;language&gt; folder, else in the plug-in's own &lt;language&gt; folder. F1 on a
	/// panel given to EnablePanelHelp shows it.
	/// </summary>
	public class Help
	{
		private readonly AbstractPlugin plugin;

		public Help(AbstractPlugin plugin)
		{
			this.plugin = plugin;
		}

		/// <summary>File name of the main page, e.g. "CommissioningMPXPro.htm".</summary>
		public string DefaultPage { get; set; } = "";
		/// <summary>Language of the pages, e.g. "en".</summary>
		public string LanguageID { get; set; } = "";

		/// <summary>Full path of the main page in the language.</summary>
		public string GetDefaultPage()
		{
			string page = Path.Combine(Path.Combine(Path.Combine(Application.StartupPath, "Help"), LanguageID), DefaultPage);
			if (!File.Exists(page) && plugin.LocalPath != null)
			{
				page = Path.Combine(Path.Combine(plugin.LocalPath, LanguageID), DefaultPage);
			}
			return page;
		}

		/// <summary>Shows the main page when F1 is pressed on the panel.</summary>
		public void EnablePanelHelp(Control panel)
		{
			panel.HelpRequested += panel_HelpRequested;
		}

		private void panel_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			HelpContainingForm form = new HelpContainingForm();
			form.UrlString = GetDefaultPage();
			form.Show();
			hlpevent.Handled = true;
		}
	}
}
