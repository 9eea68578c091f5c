/*
 * Exposes a Windows Forms Binding through IBinding, forwarding every read and write to the wrapped
 * instance. Only the update mode passes through an enum conversion, and the bound control comes
 * back wrapped as an IControlItem.
 */
using System;
using System.Windows.Forms;

namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// Clase de implementaciñon de IBinding
	/// </summary>
	internal class ClBinding: IBinding
	{
		private System.Windows.Forms.Binding internalObject; 

		internal System.Windows.Forms.Binding NativeObject
		{
			get {return internalObject;}
		}

		/// <summary>
		/// Leaves the wrapper empty; every member reads internalObject, so they need a Binding
		/// passed to the other constructor.
		/// </summary>
		public ClBinding(){}

		public ClBinding (Binding obj) 
		{
			internalObject = obj;
		}

		public object DataSource 
		{ 
			get 
			{ 
				return internalObject.DataSource;
			} 
		}

		public bool IsBinding 
		{ 
			get 
			{ 
				return internalObject.IsBinding;
			} 
		}

		public string PropertyName 
		{ 
			get 
			{ 
				return internalObject.PropertyName;
			} 
		}

		public bool FormattingEnabled 
		{ 
			get 
			{ 
				return internalObject.FormattingEnabled; 
			}
			set 
			{ 
				internalObject.FormattingEnabled = value;
			} 
		}

		public System.IFormatProvider FormatInfo 
		{ 
			get 
			{ 
				return internalObject.FormatInfo; 
			}
			set 
			{ 
				internalObject.FormatInfo = value;
			}
		}

		public string FormatString 
		{ 
			get 
			{ 
				return internalObject.FormatString; 
			}
			set 
			{ 
				internalObject.FormatString = value;
			}
		}

		public object NullValue 
		{ 
			get 
			{ 
				return internalObject.NullValue; 
			}
			set 
			{ 
				internalObject.NullValue = value;
			}
		}

		public object DataSourceNullValue 
		{ 
			get 
			{ 
				return internalObject.DataSourceNullValue; 
			}
			set 
			{ 
				internalObject.DataSourceNullValue = value;
			}
		}

		public DataSourceUpdateMode DataSourceUpdateMode 
		{ 
			get 
			{ 
				// Get and set each convert through an EnumDataSourceUpdateMode helper, one for
				// each direction, because the wrapped Binding uses the Windows Forms enum.
				return EnumDataSourceUpdateMode.I2W_DataSourceUpdateMode(internalObject.DataSourceUpdateMode);
			}
			set 
			{ 
				internalObject.DataSourceUpdateMode = EnumDataSourceUpdateMode.W2I_DataSourceUpdateMode(value);
			}
		}

		public void ReadValue () 
		{
			internalObject.ReadValue();
		}

		public void WriteValue () 
		{
			internalObject.WriteValue();
		}

		public IControlItem Control 
		{
			// Each read builds a new ClControl around the bound control, so callers get a fresh
			// wrapper every time rather than a stored one.
			get {return new ClControl(internalObject.Control);}
		}
	}
}
