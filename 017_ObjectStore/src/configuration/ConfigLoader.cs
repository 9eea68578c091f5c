using System;
using System.IO;
using System.Collections.Specialized;
using System.Configuration;



namespace ObjectStore.configuration
{
	public class ConfigLoader
	{
		private static String m_sPropertyFound = null;
		private static bool m_bDebug = false;

		public static bool Debug 
		{
			get 
			{ 
				return m_bDebug; 
			}
		}
		
		static ConfigLoader()
		{
			String sDebug = ProtectedSystemProperties.getProperty(GlobalConfiguration.LOW_LEVEL_DEBUG);
			// Any value, even an empty one, turns debug on; only a missing property leaves it off.
			m_bDebug = (null != sDebug);
		}

		private ConfigLoader () 
		{
			loadProperties("properties/reloadable", true);
			loadProperties("properties/static", false);
		}

		/// <summary>
		/// Reload the ConfigLoader singleton. Note that any new system 
		/// properties will be instantly available, but any existing 
		/// system properties with the same name will not be reloaded.
		/// New entries add to system properties.
		/// </summary>
		public static void forceReload() 
		{
			// Locks on the same type object as findMainProperty, so a reload and a lookup never
			// interleave.
			lock (typeof(ConfigLoader))
			{
                loadProperties("properties/reloadable", true);
			}
		}

		
		public static String findMainProperty(String sPropertyName,
			String sDefaultPropertyValue) 
		{
			lock (typeof(ConfigLoader))
			{				
				String sProp = null;

				try 
				{
					// A system property wins over the file; a SecurityException falls
					// through to it.
					sProp = ProtectedSystemProperties.getProperty(sPropertyName);
					if (null != sProp) 
					{
						return sProp;
					}
				}
				catch (System.Security.SecurityException) 
				{
					// ok 
				}

				// Resolved against the current working directory, so the name "port" reads
				// .\conf\port.ini. Only the first line is used.
				String sPropFile = ".\\conf\\" + sPropertyName + ".ini";			  				

				if (File.Exists(sPropFile)) 
				{
					try 
					{
						StreamReader sr1 = new StreamReader(sPropFile, System.Text.Encoding.Default);
						StreamReader sr = new StreamReader (sr1.BaseStream, sr1.CurrentEncoding);
						
						m_sPropertyFound = sr.ReadLine();
						sr.Close();

						
                        // An empty file or an empty first line falls through to the default.
                        if (null != m_sPropertyFound && !(("".Equals(m_sPropertyFound))))
                            return m_sPropertyFound;

					}
					catch (Exception e) 
					{
						// The stack trace is printed only in debug mode; the default is then
						// returned.
						if (m_bDebug)
                            SupportClass.WriteStackTrace(e, Console.Error);
					}
				}
				
				return sDefaultPropertyValue;				
			}
		}

		#region Helpers
		private static void loadProperties(String sResource, bool bReloadable) 
		{
			// Any failure is printed to standard error and swallowed, so a bad section leaves
			// those properties unloaded without stopping the caller.
			try
            {
                NameValueCollection props =
                ConfigurationManager.GetSection(sResource) as NameValueCollection;
                ProtectedSystemProperties.loadProperties(props, bReloadable);
			}
            catch (Exception e)
            {
                SupportClass.WriteStackTrace(e, Console.Error);
            }
		}
		#endregion
	}
}
