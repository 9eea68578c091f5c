/*
 * Abstract contract for a drawing region. Set operations combine it with rectangles, paths or
 * other regions, and queries test visibility, bounds and emptiness, some of them against an
 * ISurface. Only the member list is fixed here; every behaviour comes from a subclass.
 */
using System;
using System.Drawing.Drawing2D;
namespace GUIEngine.WorkBench.ControlContainer
{
	public abstract class IRegion 
	{
		/// <summary>
		/// Intersect, Union, Xor, Exclude and Complement return nothing, so a caller who needs the
		/// original region should Clone it first.
		/// </summary>
		public abstract void Intersect(IRegion region);
		/// <summary>
		/// The IntPtr members exchange native region handles: GetHrgn returns one for a surface,
		/// while ReleaseHrgn and FromHrgn take one.
		/// </summary>
		public abstract IntPtr GetHrgn(ISurface sur);
		public abstract bool IsInfinite(ISurface sur);
		
		public abstract IRegion Clone();
		/// <summary>
		/// Dispose is an ordinary abstract method; IRegion does not implement IDisposable, so a
		/// using statement cannot be applied and callers must call Dispose themselves.
		/// </summary>
		public abstract void Dispose();
		public abstract void MakeInfinite();
		public abstract void MakeEmpty();
		
		public abstract void Intersect(IRectangleF rect);
		public abstract void Intersect(IRectangle rect);
		public abstract void Intersect(IGraphicsPath path);
		
		public abstract void ReleaseHrgn(IntPtr regionHandle);
		
		public abstract void Union(IRectangleF rect);
		public abstract void Union(IRectangle rect);
		public abstract void Union(IGraphicsPath path);
		public abstract void Union(IRegion  region);
		
		
		public abstract void Xor(IRectangleF rect);
		public abstract void Xor(IRectangle rect);
		public abstract void Xor(IGraphicsPath path);
		public abstract void Xor(IRegion  region);
		
		public abstract void Exclude(IRectangleF rect);
		public abstract void Exclude(IRectangle rect);
		public abstract void Exclude(IGraphicsPath path);
		public abstract void Exclude(IRegion  region);
		public abstract void Complement(IRectangleF rect);
		public abstract void Complement(IRectangle rect);
		public abstract void Complement(IGraphicsPath path);
		public abstract void Complement(IRegion  region);
		public abstract void Translate(float dx, float dy);
		public abstract void Translate(int dx, int dy);
		public abstract void Transform(IMatrix matrix);
		
		public abstract IRectangleF GetBounds(ISurface sur);
		
		public abstract bool IsEmpty  (ISurface g);
		
		public abstract  bool Equals(IRegion region, ISurface g );
		
		public abstract IRegionData GetRegionData ();
		
		/// <summary>
		/// The IsVisible overloads come in float and int forms, for a point or a rectangle, each
		/// with and without an ISurface.
		/// </summary>
		public abstract bool IsVisible (float x, float y) ;
		public abstract bool IsVisible (IPointF point);

		public abstract bool IsVisible (float x, float y, ISurface sur);
		
		public abstract bool IsVisible (IPointF point, ISurface g);
		public abstract bool IsVisible (float x, float y, float width , float height );
		public abstract bool IsVisible (IRectangleF rect );
		public abstract bool IsVisible (float x, float y, float width, float height, ISurface g);
		public abstract bool IsVisible (IRectangleF rect, ISurface g);
		public abstract bool IsVisible (int x, int y, ISurface g );
		public abstract bool IsVisible (IPoint point);
		public abstract bool IsVisible (IPoint point, ISurface g );
		public abstract bool IsVisible (int x, int y, int width, int height );
		public abstract bool IsVisible (IRectangle rect );
		public abstract bool IsVisible (int x, int y, int width, int height, ISurface g);
		public abstract bool IsVisible (IRectangle rect, ISurface g );
		
		public abstract IRectangleF[] GetRegionScans (IMatrix matrix);
		public abstract IRegion FromHrgn (IntPtr  hrgn );

		
		/// <summary>
		/// Every subclass must supply its own Equals(Object) as well as Equals(IRegion, ISurface).
		/// </summary>
		public abstract bool Equals (Object obj );

	}
}
