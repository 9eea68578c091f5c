/*
 * Event data carrying a PropertySpec, its value, an optional GenericItemReference and a
 * multi-selection flag; setting Value afterwards also copies the new value into the spec's
 * LastValueReaded.
 */
using System;
using ObjectStore.state;

namespace ObjectStore.PropertyUtil
{

	public class PropertySpecEventArgs : EventArgs
	{
		private PropertySpec property;
		private Object val;
		private GenericItemReference reference=null;
		private bool multiSelection=false;
		public PropertySpecEventArgs(PropertySpec property, Object val,GenericItemReference reference,bool multiselection)
		{
			this.property = property;
			this.val = val;
			this.reference=reference;
			multiSelection =multiselection;
		}


		/// <summary>
		/// Defaults to no reference and single selection.
		/// </summary>
		public PropertySpecEventArgs(PropertySpec property, Object val):this(property,val,null,false)
		{
			
		}


		public PropertySpec Property
		{
			get
			{
				return this.property;
			}
		}

		public Object Value
		{
			set
			{
				// Only this setter updates LastValueReaded; values passed to the constructors are
				// stored without touching the spec.
				this.val = value;
				if (this.property!=null )
					this.property.LastValueReaded = value;
			}
			get
			{
				return val;
			}
		}

		public GenericItemReference Reference
		{
			get { return reference; }
		}

		public bool MultiSelection
		{
			get { return multiSelection; }
		}
	}
	
}
