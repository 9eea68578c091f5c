/*
 * Draws a tooltip box by filling the node bounds pale yellow, outlining them in black, then
 * running the inherited PText painting; every instance shares one 8-point Arial font.
 */
using System.Drawing;
using GraphicLib.Util;

namespace GraphicLib.Nodes
{
	public class ToolTipNode : PText
	{
		private SolidBrush TOOLTIP_BACKGROUND;
		private static Font TOOLTIP_FONT;
		
		static ToolTipNode( )
		{
			TOOLTIP_FONT = new Font("Arial", 8); 
		}

		public ToolTipNode( ) : base( )
		{
			TOOLTIP_BACKGROUND = new SolidBrush( Color.FromArgb( 255, 255, 200 ) );
			Font = TOOLTIP_FONT;
		}

		protected override void Paint( PPaintContext paintContext )
		{
			Graphics graphics = paintContext.Graphics;
			graphics.FillRectangle( TOOLTIP_BACKGROUND, Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height );
			graphics.DrawRectangle( Pens.Black, Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height );
			// Called last so its output lands on top of the fill and not underneath it.
			base.Paint( paintContext );
		}
	}
}
