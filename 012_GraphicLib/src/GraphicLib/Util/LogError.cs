/*
 * Provides one shared LogWrapper for the library, set up from a GraphicLib_log.cfg file beside the
 * executing assembly and logging under the GraphicLib.log name.
 */
using System.IO;
using System.Reflection;
using ObjectStore.log;

namespace GraphicLib.Util
{
	public class LogError
	{
		public ObjectStore.log.LogWrapper Logger
		{
			get { return log; }
		}
		
		protected LogWrapper log = new LogWrapper();
		
		const string LOGFILE = "GraphicLib_log.cfg";
		const string LOGNAME = "GraphicLib.log";

		static LogError mLogError;
		public LogError()
		{
			string path = new FileInfo(Assembly.GetExecutingAssembly().Location).DirectoryName;
			log = new LogWrapper(path + Path.DirectorySeparatorChar + LOGFILE, LOGNAME);
		}
		public static LogError Instance
		{
			get
			{
				// Created on first access; later calls return that same instance.
				if (mLogError == null)
				{
					mLogError = new LogError();
				}

				return mLogError;
			}
		}
	}
}
