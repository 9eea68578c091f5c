/*
 * Disposable and cloneable line cap contract with join, base cap, inset and width scale settings.
 * GetStrokeCaps returns both caps through ref parameters, so callers must assign both variables
 * before the call.
 */
using System;
using System.Drawing.Drawing2D;


namespace GUIEngine.WorkBench.ControlContainer
{
	public interface ICustomLineCap : IDisposable, ICloneable
	{
		LineJoin StrokeJoin { set; get;}
		LineCap BaseCap { set;get;}
		float BaseInset { set;get;}
		float WidthScale { set;get;}

		void SetStrokeCaps (LineCap startCap, LineCap endCap);
		void GetStrokeCaps (ref LineCap startCap, ref LineCap endCap);

		new bool Equals (object obj);
	}
}
