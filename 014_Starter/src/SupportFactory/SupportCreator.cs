using System;
using System.Reflection;
using System.Windows.Forms;

namespace SupportFactory
{
	/// <summary>
	/// Locates and caches one BaseSupport implementation for the process; callers treat a null
	/// result as "use the default behaviour".
	/// </summary>
	public class SupportCreator
	{
		/// <summary>
		/// Constant for Starter assembly name for EXE
		/// </summary>
		const string SUPPORTEXE = "starter.exe";
		/// <summary>
		/// Constant for Starter assembly name for DLL
		/// </summary>
		const string SUPPORTDLL = "support.dll";

		/// <summary>
		/// Current instance of the custom starter
		/// </summary>
		static Starter.BaseSupport supportClass;

		/// <summary>
		/// Method used to identify the specific implementation of Starter's BaseSupport (got in 'starter.exe' / 'support.dll' 
		/// or the running executable) to be instanciated. In case no implementation is found, 
		/// it returns NULL, and standard parameterless implementation should be used.
		/// </summary>
		public static Starter.BaseSupport CreateSupportClass()
		{
			// The cached instance is returned on every later call, so the assembly search runs at
			// most until one implementation is found.
			if (supportClass != null)
			{
				return supportClass;
			}

			string supportFileEXE = System.IO.Path.Combine(Application.StartupPath, SUPPORTEXE);
			string supportFileDLL = System.IO.Path.Combine(Application.StartupPath, SUPPORTDLL);

            try
            {
                // Type.GetType with a bare name only searches the calling assembly and mscorlib,
                // so this finds a Starter.Support compiled into this assembly.
                Type T = Type.GetType("Starter.Support");

                if (T != null)
                {
                    // A type that is not a BaseSupport yields null here and the search falls
                    // through to the files below.
                    supportClass = Activator.CreateInstance(T) as Starter.BaseSupport;
                    if (supportClass != null)
                    {
                        return supportClass;
                    }
                }
            }
            catch (Exception)
            {
            }

			// Search order is support.dll, then starter.exe, then the running executable; the
			// first file that yields an instance wins.
			if (supportClass == null && System.IO.File.Exists(supportFileDLL))
			{
				supportClass = ReturnSupport(supportFileDLL);
			}

			if (supportClass == null && System.IO.File.Exists(supportFileEXE))
			{
				supportClass = ReturnSupport(supportFileEXE);
			}

			if (supportClass == null && System.IO.File.Exists(Application.ExecutablePath))
			{
                supportClass = ReturnSupport(Application.ExecutablePath);
			}

			return supportClass;
		}

		/// <summary>
		/// Returns the first public, non-abstract type whose direct base is BaseSupport; a class
		/// deriving through an intermediate subclass is not matched.
		/// </summary>
		private static Starter.BaseSupport ReturnSupport(string supportFile)
		{ 
			try
			{
				Assembly assembly = null;
				Type[] types = null;
				assembly = Assembly.LoadFrom(supportFile);
				types = assembly.GetTypes();
				foreach (Type type in types)
				{
					if (type.IsPublic &&
						!type.IsAbstract)
					{
						Type curType = type.BaseType;
						if (curType == typeof(Starter.BaseSupport))
						{
							// Also stores the instance in the static cache, so a successful load
							// here is remembered even though the caller assigns it again.
							supportClass = Activator.CreateInstance(assembly.GetType(type.ToString())) as Starter.BaseSupport;
							return supportClass;
						}
					}
				}
				assembly = null;
				return null;
			}
			catch (System.Exception)
			{
				// Load failures, type-load failures and constructor exceptions all collapse to
				// null so the next candidate file is tried.
				return null;
			}
		}
	}
}
