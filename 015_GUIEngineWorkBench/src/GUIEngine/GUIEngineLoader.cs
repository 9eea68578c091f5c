/*
 * Finds a GUI engine plug-in at run time. It loads each file in the application base directory
 * whose name ends with the given extension, and returns a new instance of the first public,
 * non-abstract type implementing GUIEngine.IGUIEngine, or null when none is found.
 */
using System;
using System.IO;
using System.Reflection;

namespace GUIEngine
{
	public class GUIEngineLoader
	{	
		private GUIEngineLoader()
		{
		}
		
		public static IGUIEngine LoadGUIEngine(string sLibExtension)
		{
			// The pattern is "*" plus the extension, so ".dll" gives "*.dll"; file order decides
			// which engine wins when several match.
			string [] values = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*" + sLibExtension);
			
			foreach (string value in values)
			{

				Assembly nassembly=null;
				Type[] ntypes=null;

				try	{
					nassembly = Assembly.LoadFrom(value);
				}
				catch (System.BadImageFormatException) {
					continue;
				}
				catch (Exception) {
                    continue;
                }

				try	{
					ntypes = nassembly.GetTypes();
				}
				catch(ReflectionTypeLoadException) {
					continue;
				}

                foreach (Type nType in ntypes)
                {
                    if (nType.IsPublic)
                    {

						if (!nType.IsAbstract)
                        {
							Type typ;
							typ = nType.GetInterface("GUIEngine.IGUIEngine", true);

							if (typ != null)
							{
								// Activator needs a public parameterless constructor; an exception
								// from it is not caught here.
								IGUIEngine ojm = (IGUIEngine) Activator.CreateInstance(nassembly.GetType(nType.ToString()));
								return ojm;
							}
							typ = null;
						
						}	
					}
				}

				nassembly = null;
			}
			return null;
		}
	}
}
