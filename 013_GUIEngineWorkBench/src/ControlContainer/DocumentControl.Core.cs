namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// The part of DocumentControl (DocumentControl.cs, the wrapper layer, not yet in the build)
	/// that the menu container uses: an item over a CustomControl. When DocumentControl.cs comes
	/// into the build, mark it partial and drop from here what it holds (all of this).
	/// </summary>
	public partial class DocumentControl : ClControlItem, IDocumentControl
	{
		internal CustomControl NativeObject
		{
			get { return internalObject; }
		}

		private CustomControl internalObject;

		public DocumentControl()
		{
			internalObject = new CustomControl();
			Control = internalObject;
		}

		public override void InitForPopulation(IPoint location, ISize size)
		{
			Location = location;
			Size = size;
		}
	}
}
