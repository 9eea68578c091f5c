/*
 * Turns a GraphicsPath into flat named entries (the fill mode, one point and one type byte per
 * path point, then the point count) and rebuilds a path with the same points, types and fill mode
 * from those entries.
 */
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Runtime.Serialization;
namespace GraphicLib.Util
{
	public class GraphicsPathSurrogate : ISerializationSurrogate
	{
		public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
		{
			GraphicsPath p = (GraphicsPath)obj;
			
			info.AddValue("fillMode", p.FillMode);
			int count = p.PointCount;
			if( count > 0)
			{
				PointF[] points = p.PathPoints;
				byte[] types = p.PathTypes;
				
				for(int i=0; i<count; i++)
				{
					info.AddValue("pt" + i, points[i]);
					info.AddValue("type" + i, types[i]);
				}
			}
			// Written even when zero so reading can always look it up; a three-point path stores
			// pt0 to pt2, type0 to type2 and pointCount 3.
			info.AddValue("pointCount", count);
		}		
		
		public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
		{
			GraphicsPath p;
			
			FillMode fillMode = (FillMode)info.GetValue("fillMode", typeof(FillMode));
			int count = info.GetInt32("pointCount");

			if (count > 0)
			{
				PointF[] points = new PointF[count];
				byte[] types = new byte[count];
				
				for(int i=0; i<count; i++)
				{
					points[i] = (PointF)info.GetValue("pt" + i, typeof(PointF));
					types[i] = info.GetByte("type" + i);
				}
				p = new GraphicsPath(points, types, fillMode);
			}
			else 
			{
				// With no points, only the fill mode carries over, giving an empty path.
				p = new GraphicsPath(fillMode);
			}
			return p;
		}	

	}
}
