using System;

namespace ObjectStore.datastructure.collections
{
	/// <summary>
	/// Picks the items whose named property (read by reflection) equals a value.
	/// </summary>
	public class ReflectiveFilter<ObjType>
	{
		private string m_sPropertyName;
		private object m_oValue;

		public ReflectiveFilter(string sPropertyName, object oValue)
		{
			m_sPropertyName = sPropertyName;
			m_oValue = oValue;
		}

		public bool IsMatch(ObjType oItem)
		{
			if (oItem == null)
				return false;
			System.Reflection.PropertyInfo oProperty = oItem.GetType().GetProperty(m_sPropertyName);
			return oProperty != null && object.Equals(oProperty.GetValue(oItem, null), m_oValue);
		}
	}
}
