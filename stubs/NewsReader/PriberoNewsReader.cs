// Stand-in for NewsReader (the maker's news feed control on the home pages; no registry serves it).
// There is no news server here: the control reads no items and says so. Only the members the home
// pages call.
using System.Drawing;
using System.Windows.Forms;

namespace NewsReader
{
    public class PriberoNewsReader : UserControl
    {
        private readonly Label lblNews = new Label();

        public PriberoNewsReader()
        {
            lblNews.Dock = DockStyle.Fill;
            lblNews.TextAlign = ContentAlignment.MiddleCenter;
            lblNews.Text = "No news: there is no news server.";
            Controls.Add(lblNews);
        }

        /// <summary>The title of the newest item; "" while there is none.</summary>
        public string ItemTitle { get; private set; } = "";

        /// <summary>
        /// Reads the feed (the home pages call it from their own thread). With no news server there
        /// are no items.
        /// </summary>
        public void LoadFeeds()
        {
            ItemTitle = "";
        }
    }
}
