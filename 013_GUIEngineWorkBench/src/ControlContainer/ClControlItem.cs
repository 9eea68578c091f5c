/*
 * Adapts WinForms controls and their data bindings to the workbench's own interface types.
 * ClControlBindingsCollection forwards every call to a native ControlBindingsCollection, wrapping
 * each returned Binding in a ClBinding and converting update modes in both directions through
 * EnumDataSourceUpdateMode. ClControlItem is the abstract base for items that keep their name,
 * text, ID, context and visibility in fields and mirror some of them onto an attached WinForms
 * Control. It also forwards CloseOnHide and auto-hide state to a docking Content once one is
 * assigned.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Crownwood.DotNetMagic.Docking;


namespace GUIEngine.WorkBench.ControlContainer
{
	internal class ClControlBindingsCollection: IControlBindingsCollection

	{
		private ControlBindingsCollection internalObject;

		#region Internal

			internal ControlBindingsCollection NativeObject
			{
				get { return internalObject; }
			}

		#endregion Internal

		#region Constructor
		/// <summary>
		/// Leaves internalObject null, and every member dereferences it.
		/// </summary>
		public ClControlBindingsCollection()
		{
		}

		public ClControlBindingsCollection(ControlBindingsCollection obj)
		{
			internalObject=obj;
		}
		#endregion

		#region Public Properties

			/// <summary>
			/// Each read builds a new ClBinding, so two reads of the same index give different
			/// wrapper objects around one native Binding.
			/// </summary>
			public IBinding this[ int index ]
			{
				get 
				{ 
					return new ClBinding((Binding) this.internalObject[index]); 
				}
			}

			public IBinding this[ string propertyName]
			{
				get 
				{ 
					return new ClBinding(internalObject[propertyName]);
				}
			}

			public  DataSourceUpdateMode DefaultDataSourceUpdateMode
			{
				get
				{
					// The native mode is converted to the interface's enum on read, and back again
					// on write.
					return EnumDataSourceUpdateMode.I2W_DataSourceUpdateMode(this.internalObject.DefaultDataSourceUpdateMode);
				}
				set
				{
					this.internalObject.DefaultDataSourceUpdateMode=EnumDataSourceUpdateMode.W2I_DataSourceUpdateMode(value);
				}
			}

			public int Count
			{
				get { return internalObject.Count; }
			}

			public  bool IsReadOnly
			{
				get{ return internalObject.IsReadOnly; }
			}

			public  bool IsSynchronized
			{
				get{ return internalObject.IsSynchronized; }
			}

			public  Object SyncRoot
			{
				get{ return internalObject.SyncRoot; }
			}


			#endregion Public Properties

		#region Public Methods
			/// <summary>
			/// Only ClBinding instances work here: any other IBinding casts to null, and reading
			/// NativeObject then throws.
			/// </summary>
			public  void Add(IBinding binding)
			{
				ClBinding cBinding=binding as ClBinding;
				internalObject.Add(cBinding.NativeObject);
			}

			/// <summary>
			/// The Add overloads pass their arguments straight to the native collection and wrap
			/// the Binding it creates, so the returned wrapper and the collection share one native
			/// object.
			/// </summary>
			public  IBinding Add(string propertyName, object dataSource, string dataMember)
			{
				return new ClBinding(this.internalObject.Add(propertyName, dataSource, dataMember));
			}

			public  IBinding Add(string propertyName, object dataSource, string dataMember, bool formattingEnabled)
			{
				return new ClBinding(this.internalObject.Add(propertyName, dataSource, dataMember, formattingEnabled));
			}

			public  IBinding Add(string propertyName, object dataSource, string dataMember, bool formattingEnabled, DataSourceUpdateMode updateMode)
			{
				return new ClBinding(this.internalObject.Add(propertyName, dataSource, dataMember, formattingEnabled, EnumDataSourceUpdateMode.W2I_DataSourceUpdateMode(updateMode)));
			}

			public  IBinding Add(string propertyName, object dataSource, string dataMember, bool formattingEnabled, DataSourceUpdateMode updateMode, object nullValue)
			{
				return new ClBinding(this.internalObject.Add(propertyName, dataSource, dataMember, formattingEnabled, EnumDataSourceUpdateMode.W2I_DataSourceUpdateMode(updateMode), nullValue));
			}

			public  IBinding Add(string propertyName, object dataSource, string dataMember, bool formattingEnabled, DataSourceUpdateMode updateMode, object nullValue, string formatString)
			{
				return new ClBinding(this.internalObject.Add(propertyName, dataSource, dataMember, formattingEnabled, EnumDataSourceUpdateMode.W2I_DataSourceUpdateMode(updateMode), nullValue, formatString));

			}

			public  IBinding Add(string propertyName, object dataSource, string dataMember, bool formattingEnabled, DataSourceUpdateMode updateMode, object nullValue, string formatString, System.IFormatProvider formatInfo)
			{
				return new ClBinding(this.internalObject.Add(propertyName, dataSource, dataMember, formattingEnabled, EnumDataSourceUpdateMode.W2I_DataSourceUpdateMode(updateMode), nullValue, formatString, formatInfo));
			}

			public  void Clear()
			{
				this.internalObject.Clear();
			}

			/// <summary>
			/// Like Add, this needs a ClBinding; the native collection removes the Binding that the
			/// wrapper holds.
			/// </summary>
			public  void Remove(IBinding binding)
			{
				ClBinding cBinding=binding as ClBinding;
				internalObject.Remove(cBinding.NativeObject);
			}

			public  void RemoveAt(int index)
			{
				this.internalObject.RemoveAt(index);
			}

			public  void CopyTo(System.Array ar, int index)
			{
				this.internalObject.CopyTo(ar, index);
			}

			#endregion Public Methods
		}

	/// <summary>
	/// Subclasses supply the Control, the docking flag and the image through the protected fields,
	/// and implement InitForPopulation.
	/// </summary>
	public abstract class ClControlItem:IControlItem
	{
		private bool visible;
		private short   identifier;
		private string  name;
		private string  text;
		private string  context;
		protected Control			control;
		protected bool              needsDocking;
		protected Image				image;
		protected bool				closeOnHide;
		protected Content			content;
		private CloseRequestHandler closeRequest;


		public abstract void InitForPopulation(IPoint location,ISize size);
		
		public virtual string Name
		{
			set
			{
				// The name is stored even with no control, so the Control setter can apply it
				// later.
				name = value;
				if ( control != null)
				{
					control.Name = name;
				}
			}
			get
			{
				return name;
			}
		}

		public virtual string Text
		{
			set
			{
				// Unlike the name, the text is not reapplied when a control is attached later.
				text = value;
				if ( control != null)
				{
					control.Text = value;
				}
			}
			get
			{
				return text;
			}
		}

		public virtual string Context
		{
			set
			{
				context = value;
			}
			get
			{
				return context;
			}
		}
		public virtual short ID
		{
			set
			{
				identifier = value;
			}
			get
			{
				return identifier;
			}
		}
		/// <summary>
		/// Only stored; the attached control's own Visible is not touched.
		/// </summary>
		public virtual bool Visible
		{
			set
			{
				visible = value;
			}
			get
			{
				return visible;
			}
		}
		public virtual ISize Size
		{
			set
			{
				// With no control attached, the value is dropped; while a control is attached, a
				// non-ClSize value throws.
				ClSize cSize=value as ClSize;
				if ( control != null)
				{
					control.Size = cSize.NativeObject;
				}
			}
			get
			{
				if (control == null)
				{
					return null;
				}
				// Returns a new wrapper around the control's current Size, or null if no control
				// is attached.
				return new ClSize(control.Size);
			}
		}

		public virtual IPoint Location
		{
			set
			{
				// Follows the same rules as Size: ignored without a control and null from the
				// getter.
				ClPoint cPoint=value as ClPoint;
				if ( control != null)
				{
					control.Location = cPoint.NativeObject;
				}
			}
			get
			{
				if (control == null)
				{
					return null;
				}
				return new ClPoint(control.Location);
			}
		}


		public virtual IImage Image
		{
			set
			{
				// A non-ClImage throws here; assigning null clears the image.
				ClImage cImage=value as ClImage;
				image = value == null ? null : cImage.InternalObject as Image;
			}
			get
			{
				if (image != null)
				{
					// Each read wraps the stored Image in a new ClImage.
					return new ClImage(image);
				}
				return null;
			}
		}

        public Control Control
        {
            set
            {
                control = value;
                // A stored name other than the empty string is copied onto the new control, so a
                // Name set before attachment still takes effect.
                if (control != null && name != string.Empty)
                {
                    control.Name = name;
                }
            }
            get
            {
                return control;
            }
        }

		/// <summary>
		/// Assigning Content does not push closeOnHide to it, so CloseOnHide should be set after
		/// Content for the docking content to receive it.
		/// </summary>
		internal Content Content
		{
			get{ return content;}			
			set{ content = value; }			
		}

		internal bool NeedsDocking
		{
			// Read-only here; subclasses set it through the protected needsDocking field.
			get{ return needsDocking;}
		}
		public virtual bool Focus()
		{
			// Needs an attached control, since control is dereferenced directly.
			return control.Focus();
		}

		public bool CloseOnHide
		{
			get
			{
				return closeOnHide;
			}
			set
			{
				// The value is always stored, and it is also forwarded when docking content
				// exists.
				closeOnHide = value;
				if (content != null)
				{
					content.CloseOnHide = value;
				}

			}
		}

		public bool IsAutoHidden
		{
			get
			{
				// With no docking content, the item counts as not auto-hidden.
				if (content == null)
					return false;

				return content.IsAutoHidden;
			}
		}

		public CloseRequestHandler CloseRequest
		{
			set
			{
				// Only stored and returned here; nothing in this class invokes the handler.
				closeRequest = value;
			}
			get
			{
				return closeRequest;
			}
		}

	}
}
