using System;

namespace ObjectStore.PropertyUtil
{
	/// <summary>
	/// A property shown in a property grid; remembers the value last read for it.
	/// </summary>
	public class PropertySpec
	{
		private Object lastValueReaded = null;

		public Object LastValueReaded
		{
			get { return lastValueReaded; }
			set { lastValueReaded = value; }
		}
	}
}
