using System;
using System.IO;
using System.Windows.Forms;
using GUIEngine;
using GUIEngine.WorkBench;
using GUIEngine.WorkBench.DocumentContainer;

namespace Tests.GUI
{
	/// <summary>
	/// The engine as the program finds it (GUIEngineLoader over the *.dll beside it), its main
	/// window shown; layout files go to a folder of the test's own.
	/// </summary>
	public sealed class Bench : IDisposable
	{
		private readonly string savedConfigHome;
		public readonly string ConfigHome;
		public readonly IGUIEngine Engine;
		public readonly Form Form;

		public Bench()
		{
			savedConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
			ConfigHome = Path.Combine(Path.GetTempPath(), "gui-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(ConfigHome);
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", ConfigHome);
			Engine = GUIEngineLoader.LoadGUIEngine(".dll");
			Form = (Form)Engine.WorkBench.IDEMainForm;
			Form.Show();
			Application.DoEvents();
		}

		public IWorkBench WorkBench { get { return Engine.WorkBench; } }

		public void Dispose()
		{
			Form.Dispose();
			Application.DoEvents();
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", savedConfigHome);
			try { Directory.Delete(ConfigHome, true); } catch (IOException) { }
		}
	}

	/// <summary>
	/// A document as a plugin hands it to the document container.
	/// </summary>
	public class DocView : Panel, IDocumentView
	{
		public IGUIEngine SetGUIEngine { set { } }
		public object InnerForm { get { return this; } }
	}
}
