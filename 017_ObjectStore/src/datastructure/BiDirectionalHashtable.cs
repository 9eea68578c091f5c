using System.Collections;

namespace ObjectStore.datastructure
{
	/// <summary>
	/// A hashtable that also finds the key of a value; values are unique, like keys.
	/// </summary>
	public class BiDirectionalHashtable : Hashtable
	{
		private Hashtable m_oReverse = new Hashtable();

		public override void Add(object key, object value)
		{
			m_oReverse.Add(value, key);
			base.Add(key, value);
		}

		public override object this[object key]
		{
			get { return base[key]; }
			set
			{
				if (ContainsKey(key))
					m_oReverse.Remove(base[key]);
				m_oReverse[value] = key;
				base[key] = value;
			}
		}

		public override void Remove(object key)
		{
			if (ContainsKey(key))
				m_oReverse.Remove(base[key]);
			base.Remove(key);
		}

		public override void Clear()
		{
			m_oReverse.Clear();
			base.Clear();
		}

		/// <summary>
		/// Null when no key has the value.
		/// </summary>
		public object GetKey(object value)
		{
			return m_oReverse[value];
		}
	}
}
