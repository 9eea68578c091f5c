/*
 * Wraps a GDI+ Region behind the engine's IRegion and forwards every operation to it. The private
 * one-letter helpers unwrap the engine's rectangle, path, region and surface wrappers into native
 * objects, so each argument must be of the engine's own type. Set operations change this region in
 * place. Clone, FromHrgn and GetRegionScans instead hand back new wrappers. Queries that take a
 * surface measure against that surface's Graphics.
 */
using System;
using System.Drawing;
using GUIEngine.WorkBench.Global;

namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// Wraps a GDI+ Region. Arguments from the same engine are unwrapped to their native objects.
	/// </summary>
	public class ClRegion : IRegion
	{
		private Region internalObject;

		internal Region NativeObject
		{
			get { return internalObject; }
		}

		/// <summary>
		/// An infinite region.
		/// </summary>
		public ClRegion()
		{
			internalObject = new Region();
		}

		public ClRegion(Region obj)
		{
			internalObject = obj;
		}

		/// <summary>
		/// Each helper unwraps by cast; an argument of any other implementing type becomes null,
		/// and reading NativeObject then throws NullReferenceException.
		/// </summary>
		private static RectangleF F(IRectangleF rect) { return (rect as ClRectangleF).NativeObject; }
		private static Rectangle R(IRectangle rect) { return (rect as ClRectangle).NativeObject; }
		private static System.Drawing.Drawing2D.GraphicsPath P(IGraphicsPath path) { return (path as ClGraphicsPath).NativeObject; }
		private static Region G(IRegion region) { return (region as ClRegion).NativeObject; }
		private static Graphics S(ISurface sur) { return (sur as Surface).NativeObject; }

		public override void Intersect(IRegion region) { internalObject.Intersect(G(region)); }
		/// <summary>
		/// GDI+ returns a new Windows region handle, which must be given back through ReleaseHrgn.
		/// </summary>
		public override IntPtr GetHrgn(ISurface sur) { return internalObject.GetHrgn(S(sur)); }
		public override bool IsInfinite(ISurface sur) { return internalObject.IsInfinite(S(sur)); }
		/// <summary>
		/// An independent copy: later changes to either region leave the other as it was.
		/// </summary>
		public override IRegion Clone() { return new ClRegion(internalObject.Clone()); }
		public override void Dispose() { internalObject.Dispose(); }
		/// <summary>
		/// Infinite covers the whole plane; MakeEmpty leaves no area at all.
		/// </summary>
		public override void MakeInfinite() { internalObject.MakeInfinite(); }
		public override void MakeEmpty() { internalObject.MakeEmpty(); }
		/// <summary>
		/// Keeps only the overlap; for example, region 0,0,10,10 intersected with rectangle
		/// 5,5,10,10 leaves 5,5,5,5.
		/// </summary>
		public override void Intersect(IRectangleF rect) { internalObject.Intersect(F(rect)); }
		public override void Intersect(IRectangle rect) { internalObject.Intersect(R(rect)); }
		public override void Intersect(IGraphicsPath path) { internalObject.Intersect(P(path)); }
		public override void ReleaseHrgn(IntPtr regionHandle) { internalObject.ReleaseHrgn(regionHandle); }
		public override void Union(IRectangleF rect) { internalObject.Union(F(rect)); }
		public override void Union(IRectangle rect) { internalObject.Union(R(rect)); }
		public override void Union(IGraphicsPath path) { internalObject.Union(P(path)); }
		public override void Union(IRegion region) { internalObject.Union(G(region)); }
		/// <summary>
		/// Keeps what lies in exactly one of the two shapes: their union minus their overlap.
		/// </summary>
		public override void Xor(IRectangleF rect) { internalObject.Xor(F(rect)); }
		public override void Xor(IRectangle rect) { internalObject.Xor(R(rect)); }
		public override void Xor(IGraphicsPath path) { internalObject.Xor(P(path)); }
		public override void Xor(IRegion region) { internalObject.Xor(G(region)); }
		/// <summary>
		/// Removes the argument's area; for example, 0,0,10,10 minus 5,0,10,10 leaves 0,0,5,10.
		/// </summary>
		public override void Exclude(IRectangleF rect) { internalObject.Exclude(F(rect)); }
		public override void Exclude(IRectangle rect) { internalObject.Exclude(R(rect)); }
		public override void Exclude(IGraphicsPath path) { internalObject.Exclude(P(path)); }
		public override void Exclude(IRegion region) { internalObject.Exclude(G(region)); }
		/// <summary>
		/// Turns this region into the part of the argument that lies outside it; for example,
		/// region 0,0,10,10 complemented with 5,0,10,10 becomes 10,0,5,10.
		/// </summary>
		public override void Complement(IRectangleF rect) { internalObject.Complement(F(rect)); }
		public override void Complement(IRectangle rect) { internalObject.Complement(R(rect)); }
		public override void Complement(IGraphicsPath path) { internalObject.Complement(P(path)); }
		public override void Complement(IRegion region) { internalObject.Complement(G(region)); }
		public override void Translate(float dx, float dy) { internalObject.Translate(dx, dy); }
		public override void Translate(int dx, int dy) { internalObject.Translate(dx, dy); }
		/// <summary>
		/// Applies the matrix to the region in place and takes only the engine's ClMatrix.
		/// </summary>
		public override void Transform(IMatrix matrix) { internalObject.Transform((matrix as ClMatrix).NativeObject); }
		public override IRectangleF GetBounds(ISurface sur) { return new ClRectangleF(internalObject.GetBounds(S(sur))); }
		public override bool IsEmpty(ISurface g) { return internalObject.IsEmpty(S(g)); }
		/// <summary>
		/// Compares the two regions' areas as measured on the surface, unlike Equals(object) below.
		/// </summary>
		public override bool Equals(IRegion region, ISurface g) { return internalObject.Equals(G(region), S(g)); }
		public override IRegionData GetRegionData() { return new ClRegionData(internalObject.GetRegionData()); }
		/// <summary>
		/// The IsVisible overloads test whether a point lies in the region, or for a rectangle,
		/// whether any part of it does.
		/// </summary>
		public override bool IsVisible(float x, float y) { return internalObject.IsVisible(x, y); }
		public override bool IsVisible(IPointF point) { return internalObject.IsVisible((point as ClPointF).NativeObject); }
		public override bool IsVisible(float x, float y, ISurface sur) { return internalObject.IsVisible(x, y, S(sur)); }
		public override bool IsVisible(IPointF point, ISurface g) { return internalObject.IsVisible((point as ClPointF).NativeObject, S(g)); }
		public override bool IsVisible(float x, float y, float width, float height) { return internalObject.IsVisible(x, y, width, height); }
		public override bool IsVisible(IRectangleF rect) { return internalObject.IsVisible(F(rect)); }
		public override bool IsVisible(float x, float y, float width, float height, ISurface g) { return internalObject.IsVisible(x, y, width, height, S(g)); }
		public override bool IsVisible(IRectangleF rect, ISurface g) { return internalObject.IsVisible(F(rect), S(g)); }
		public override bool IsVisible(int x, int y, ISurface g) { return internalObject.IsVisible(x, y, S(g)); }
		public override bool IsVisible(IPoint point) { return internalObject.IsVisible((point as ClPoint).NativeObject); }
		public override bool IsVisible(IPoint point, ISurface g) { return internalObject.IsVisible((point as ClPoint).NativeObject, S(g)); }
		public override bool IsVisible(int x, int y, int width, int height) { return internalObject.IsVisible(x, y, width, height); }
		public override bool IsVisible(IRectangle rect) { return internalObject.IsVisible(R(rect)); }
		public override bool IsVisible(int x, int y, int width, int height, ISurface g) { return internalObject.IsVisible(x, y, width, height, S(g)); }
		public override bool IsVisible(IRectangle rect, ISurface g) { return internalObject.IsVisible(R(rect), S(g)); }

		public override IRectangleF[] GetRegionScans(IMatrix matrix)
		{
			// GDI+ breaks the region into rectangles after applying the matrix; each one becomes a
			// new ClRectangleF.
			RectangleF[] scans = internalObject.GetRegionScans((matrix as ClMatrix).NativeObject);
			IRectangleF[] result = new IRectangleF[scans.Length];
			for (int i = 0; i < scans.Length; i++)
				result[i] = new ClRectangleF(scans[i]);
			return result;
		}

		/// <summary>
		/// Does not use this instance; it builds a new region wrapper from the handle.
		/// </summary>
		public override IRegion FromHrgn(IntPtr hrgn) { return new ClRegion(Region.FromHrgn(hrgn)); }

		/// <summary>
		/// Two wrappers are equal only when they wrap the same native Region, so two regions of the
		/// same shape still compare unequal here.
		/// </summary>
		public override bool Equals(object obj)
		{
			ClRegion other = obj as ClRegion;
			return other != null && other.internalObject == internalObject;
		}

		public override int GetHashCode()
		{
			// Hashes the wrapped object, so equal wrappers hash alike.
			return internalObject.GetHashCode();
		}
	}
}
