using System.Collections.Generic;

namespace ObjectStore.dictionary
{
	/// <summary>
	/// The application's dictionaries by name.
	/// </summary>
	public class DictionaryManager
	{
		private static readonly DictionaryManager instance = new DictionaryManager();

		private readonly Dictionary<string, LocalizedDictionary> m_oDictionaries = new Dictionary<string, LocalizedDictionary>();

		private DictionaryManager() { }

		public static DictionaryManager Instance
		{
			get { return instance; }
		}

		public bool Contains(string sName)
		{
			lock (m_oDictionaries) { return m_oDictionaries.ContainsKey(sName); }
		}

		/// <summary>
		/// Throws an ArgumentException when the name is taken.
		/// </summary>
		public void AddDictionary(string sName, LocalizedDictionary oDictionary)
		{
			lock (m_oDictionaries) { m_oDictionaries.Add(sName, oDictionary); }
		}

		/// <summary>
		/// Null when no dictionary has the name.
		/// </summary>
		public LocalizedDictionary this[string sName]
		{
			get
			{
				lock (m_oDictionaries)
				{
					LocalizedDictionary oDictionary;
					m_oDictionaries.TryGetValue(sName, out oDictionary);
					return oDictionary;
				}
			}
		}
	}
}
