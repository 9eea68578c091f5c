/*
 * Disposable cursor contract with a handle, a clip rectangle, a hot spot, a position and a size,
 * and methods that draw the cursor normally or stretched onto an ISurface. The new Equals
 * re-declares object.Equals on the interface, so any class's Equals(object) satisfies it.
 */
using System;

namespace GUIEngine.WorkBench.ControlContainer
{
	public interface ICursor : IDisposable
	{
		ICursor Current { set; get;}
		IntPtr Handle {get;}
		IRectangle Clip {get;set;}
		IPoint HotSpot {get;}
		IPoint Position {get;set;}
		ISize Size {get;}
		object Tag {get;set;}
		IntPtr CopyHandle ();
		void Draw (ISurface sur,IRectangle targetRect);
		void DrawStretched (ISurface sur,IRectangle targetRect);

		new bool Equals (object obj);
	}
}
