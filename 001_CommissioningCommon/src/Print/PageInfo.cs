using System.Drawing;

namespace CommissioningCommon.Print
{
	/// <summary>The page being printed: where to draw and the area inside its margins.</summary>
	public class PageInfo
	{
		public PageInfo(Graphics graphics, Rectangle marginBounds)
		{
			Graphics = graphics;
			MarginBounds = marginBounds;
		}

		public Graphics Graphics { get; }
		public Rectangle MarginBounds { get; }
	}
}
