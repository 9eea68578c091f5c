using ObjectStore.configuration;

namespace ObjectStore.ui
{
	/// <summary>
	/// MAIN_UI_THREAD_ID holds -1 until something assigns it.
	/// </summary>
	public static class OtInfo{

		// Identifiant du thread principal de l'interface
		public static int    MAIN_UI_THREAD_ID            	 = -1;

	}
}
