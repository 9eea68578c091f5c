/*
 * Wraps the Windows Forms horizontal scroll settings behind IHScrollProperties, with each property
 * reading or writing the wrapped HScrollProperties, so changes land on the scroll bar of the
 * control that owns it.
 */
using System;
using System.Windows.Forms;

namespace GUIEngine.WorkBench.ControlContainer
{	
	/// <summary>
	/// Descripción breve de ClHScrollProperties.
	/// </summary>
	internal sealed class ClHScrollProperties: IHScrollProperties
	{
		private System.Windows.Forms.HScrollProperties internalObject; 

		internal System.Windows.Forms.HScrollProperties NativeObject
		{
			get {return internalObject;}
		}
		/// <summary>
		/// Leaves internalObject null; every member then needs the HScrollProperties given to the
		/// internal constructor.
		/// </summary>
		public ClHScrollProperties()
		{
		}
		internal ClHScrollProperties(HScrollProperties obj)
		{
			internalObject = obj;
		}
		
		public bool Enabled 
		{ 
			get 
			{ 
				return internalObject.Enabled; 
			}
			set 
			{ 
				internalObject.Enabled = value;
			} 
		}

		public int LargeChange 
		{ 
			get 
			{ 
				return internalObject.LargeChange; 
			}
			set 
			{ 
				internalObject.LargeChange = value;
			} 
		}

		public int Maximum 
		{ 
			get 
			{ 
				return internalObject.Maximum; 
			}
			set 
			{ 
				internalObject.Maximum = value;
			} 
		}

		public int Minimum 
		{ 
			get 
			{ 
				return internalObject.Minimum; 
			}
			set 
			{ 
				internalObject.Minimum = value;
			} 
		}

		public int SmallChange 
		{ 
			get 
			{ 
				return internalObject.SmallChange; 
			}
			set 
			{ 
				internalObject.SmallChange = value;
			} 
		}

		public int Value 
		{ 
			get 
			{ 
				return internalObject.Value; 
			}
			// The wrapped setter rejects values outside Minimum to Maximum, so set the range
			// before the value.
			set 
			{ 
				internalObject.Value = value;
			} 
		}

		public bool Visible 
		{ 
			get 
			{ 
				return internalObject.Visible; 
			}
			set 
			{ 
				internalObject.Visible = value;
			} 
		}

		Type IHScrollProperties.GetType ()
		{
			// Inside the explicit implementation this call binds to object.GetType, not back to
			// itself, and returns the wrapper's own type.
			return this.GetType();
		}
	}
}
