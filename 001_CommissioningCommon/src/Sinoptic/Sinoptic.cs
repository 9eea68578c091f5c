using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CommissioningCommon.Sinoptic.Objects;

namespace CommissioningCommon.Sinoptic
{
	/// <summary>
	/// A synoptic page: one group of a SinContainer drawn as its picture with an object per item
	/// (LabelObj, ValueObj, NumericValue10Obj, DateObj), the variables' values put in by
	/// UpdateValues and the group's alarms that are on listed in red below. Values typed in while
	/// enabled are written, or virtualized when Virtualization is on. In EditMode the items can be
	/// moved with the mouse, and the context menu (AddContextMenu) adds, edits and deletes items and
	/// groups and saves the file.
	/// </summary>
	public class Sinoptic : UserControl
	{
		public delegate void OnGroupChangedDelegate(List<string> groups);

		/// <summary>Raised with the group names whenever the set of groups changes.</summary>
		public event OnGroupChangedDelegate OnGroupChanged;

		private SinContainer sinContainer = new SinContainer();
		private string selectedGroupName = "";
		private string dataFile = "";
		private IVarManager varManager;
		private bool editMode;
		private bool virtualization;
		private bool enabled;
		private readonly List<BaseObject> objects = new List<BaseObject>();
		private readonly Label lblAlarms = new Label();
		private ContextMenuStrip menu;
		private BaseObject selected;
		private Point dragStart;
		private bool dragging;

		public Sinoptic()
		{
			lblAlarms.Dock = DockStyle.Bottom;
			lblAlarms.Height = 22;
			lblAlarms.ForeColor = Color.Red;
			lblAlarms.BackColor = Color.White;
			lblAlarms.Font = new Font(Font, FontStyle.Bold);
			lblAlarms.TextAlign = ContentAlignment.MiddleLeft;
			lblAlarms.Visible = false;
			Controls.Add(lblAlarms);
			BackColor = Color.White;
		}

		#region Properties
		public IVarManager VarManager
		{
			get { return varManager; }
			set
			{
				varManager = value;
				if (value != null)
					ShowGroup();
			}
		}

		public bool EditMode
		{
			get { return editMode; }
			set
			{
				editMode = value;
				foreach (BaseObject obj in objects)
					obj.EditMode = value;
				if (!value)
				{
					ContextMenuStrip = null;
					Select(null);
				}
			}
		}

		/// <summary>Values typed in go to virtualizable variables as virtualized values.</summary>
		public bool Virtualization
		{
			get { return virtualization; }
			set
			{
				virtualization = value;
				foreach (BaseObject obj in objects)
					obj.Virtualization = value;
				Enable(enabled);
			}
		}

		public SinContainer SinContainer
		{
			get { return sinContainer; }
		}

		public string SelectedGroupName
		{
			get { return selectedGroupName; }
		}

		private SinGroup SelectedGroup
		{
			get
			{
				SinGroup group;
				sinContainer.Groups.TryGetValue(selectedGroupName ?? "", out group);
				return group;
			}
		}
		#endregion

		#region Public methods
		/// <summary>Reads a synoptic file and shows its first group.</summary>
		public void ReadDataFile(string path)
		{
			dataFile = path;
			sinContainer = SinContainer.Read(path);
			RaiseGroupChanged();
			SetGroup(sinContainer.Groups.Keys.FirstOrDefault() ?? "");
		}

		/// <summary>Takes a container read before; the caller then chooses the group (SetGroup).</summary>
		public void SetSinContainer(SinContainer container)
		{
			sinContainer = container ?? new SinContainer();
			RaiseGroupChanged();
		}

		public string SetGroup(string name)
		{
			return SetGroup(name, false);
		}

		/// <summary>
		/// Shows the group of that name and returns its name. An unknown name shows nothing, or,
		/// with fallback, the first group ("" when there is none).
		/// </summary>
		public string SetGroup(string name, bool fallback)
		{
			name = name ?? "";
			if (fallback && !sinContainer.Groups.ContainsKey(name))
				name = sinContainer.Groups.Keys.FirstOrDefault() ?? "";
			selectedGroupName = name;
			ShowGroup();
			return name;
		}

		/// <summary>The selected group's shortest sample time in seconds; 0 without a group.</summary>
		public int GetMinSampleTime()
		{
			SinGroup group = SelectedGroup;
			return group == null ? 0 : group.MinSampleTime;
		}

		/// <summary>While enabled (watching), values may be typed into the items that allow it.</summary>
		public void Enable(bool enable)
		{
			enabled = enable;
			foreach (BaseObject obj in objects)
			{
				ValueObj value = obj as ValueObj;
				if (value != null)
					value.Editable = enable && value.ThisControlCanBeEnabled();
			}
		}

		/// <summary>
		/// While enabled (watching), puts the variables' read values into the items and shows the
		/// alarms that are on. UI thread.
		/// </summary>
		public void UpdateValues()
		{
			if (varManager == null || !enabled)
				return;
			foreach (BaseObject obj in objects)
			{
				if (obj is DateObj)
				{
					obj.UpdateView();
					continue;
				}
				VariableData var = varManager.GetVarData(obj.Item.ItemVarName);
				if (var == null || !(obj is ValueObj || obj is NumericValue10Obj))
					continue;
				if (obj is NumericValue10Obj)
					obj.UpdateValue(var.ReadValue.ToString());
				else
					obj.UpdateValue(varManager.VarToShow(var, true, var.ReadValue));
			}
			List<string> on = new List<string>();
			SinGroup group = SelectedGroup;
			if (group != null)
			{
				foreach (SinAlarm alarm in group.Alarms.Values)
				{
					VariableData var = varManager.GetVarData(alarm.AlarmVarName);
					double value;
					if (var != null && TryParse(varManager.VarToShow(var, true, var.ReadValue), out value) && alarm.IsOn(value))
						on.Add(alarm.AlarmText);
				}
			}
			lblAlarms.Text = string.Join("   ", on.ToArray());
			lblAlarms.Visible = on.Count > 0;
		}

		/// <summary>Redraws every item as its settings say, then puts the values in again.</summary>
		public void UpdateControlViews()
		{
			foreach (BaseObject obj in objects)
			{
				obj.UpdateView();
				obj.Invalidate();
			}
			UpdateValues();
		}

		/// <summary>Ends the virtualization of every item that took a value typed in.</summary>
		public void CancelVirtualization()
		{
			foreach (ValueObj obj in objects.OfType<ValueObj>())
				obj.CancelVirtualization();
		}

		/// <summary>The edit-mode menu: items and groups added, edited, deleted, and the file saved.</summary>
		public void AddContextMenu()
		{
			if (menu == null)
			{
				menu = new ContextMenuStrip();
				ToolStripMenuItem add = new ToolStripMenuItem(T.Get("%SYNOPTIC.ADDITEM%", "Add item"));
				foreach (SinItemType type in Enum.GetValues(typeof(SinItemType)))
				{
					SinItemType t = type;
					add.DropDownItems.Add(type.ToString(), null, (s, e) => AddItem(t, PointToClient(menu.Bounds.Location)));
				}
				menu.Items.Add(add);
				menu.Items.Add(T.Get("%SYNOPTIC.PROPERTIES%", "Properties"), null, (s, e) => EditSelected());
				menu.Items.Add(T.Get("%SYNOPTIC.DELETEITEM%", "Delete item"), null, (s, e) => DeleteSelected());
				menu.Items.Add(new ToolStripSeparator());
				menu.Items.Add(T.Get("%SYNOPTIC.ADDGROUP%", "Add group"), null, (s, e) => AddGroup());
				menu.Items.Add(T.Get("%SYNOPTIC.DELETEGROUP%", "Delete group"), null, (s, e) => DeleteGroup());
				menu.Items.Add(new ToolStripSeparator());
				menu.Items.Add(T.Get("%SYNOPTIC.SAVE%", "Save"), null, (s, e) => Save());
			}
			ContextMenuStrip = menu;
		}
		#endregion

		#region Editing
		/// <summary>Adds an item of that type at the point to the selected group and selects it.</summary>
		public SinItem AddItem(SinItemType type, Point pos)
		{
			SinGroup group = SelectedGroup;
			if (group == null)
				return null;
			int n = group.Items.Count + 1;
			while (group.Items.ContainsKey(type.ToString() + n))
				n++;
			SinItem item = new SinItem { ItemName = type.ToString() + n, ItemType = type, ItemPos = pos, ItemText = type.ToString() + n };
			group.Items.Add(item.ItemName, item);
			ShowGroup();
			Select(objects.Find(o => o.Item == item));
			return item;
		}

		private void EditSelected()
		{
			SinGroup group = SelectedGroup;
			if (selected == null || group == null || varManager == null)
				return;
			SinItem item = selected.Item;
			string oldName = item.ItemName;
			List<string> used = group.Items.Keys.Where(k => k != oldName).ToList();
			selected.EditProperties(varManager.GetVariables().Keys.ToList(), used, varManager);
			if (item.ItemName != oldName)
			{
				group.Items.Remove(oldName);
				group.Items[item.ItemName] = item;
			}
			ShowGroup();
		}

		private void DeleteSelected()
		{
			SinGroup group = SelectedGroup;
			if (selected == null || group == null)
				return;
			group.Items.Remove(selected.Item.ItemName);
			selected = null;
			ShowGroup();
		}

		private void AddGroup()
		{
			SimpleTextEditor editor = new SimpleTextEditor();
			editor.Question = T.Get("%SYNOPTIC.GROUPNAME%", "Group name");
			editor.EmptyIsInvalid = true;
			if (editor.ShowDialog() != DialogResult.OK || sinContainer.Groups.ContainsKey(editor.Value))
				return;
			sinContainer.Groups.Add(editor.Value, new SinGroup { Name = editor.Value });
			RaiseGroupChanged();
			SetGroup(editor.Value);
		}

		private void DeleteGroup()
		{
			if (!sinContainer.Groups.Remove(selectedGroupName ?? ""))
				return;
			RaiseGroupChanged();
			SetGroup("", true);
		}

		/// <summary>Saves the groups to the file read, or to one the user chooses.</summary>
		private void Save()
		{
			string path = dataFile;
			if (path == "")
			{
				SaveFileDialog dialog = new SaveFileDialog();
				dialog.FileName = "synoptic.syn";
				dialog.Filter = "Synoptic (*.syn)|*.syn";
				if (dialog.ShowDialog() != DialogResult.OK)
					return;
				path = dialog.FileName;
			}
			sinContainer.Save(path);
			dataFile = path;
		}

		private void Select(BaseObject obj)
		{
			if (selected != null)
			{
				selected.IsSelected = false;
				selected.Invalidate();
			}
			selected = obj;
			if (obj != null)
			{
				obj.IsSelected = true;
				obj.Invalidate();
			}
		}

		private void Object_MouseDown(object sender, MouseEventArgs e)
		{
			if (!editMode)
				return;
			BaseObject obj = ObjectOf((Control)sender);
			Select(obj);
			dragging = e.Button == MouseButtons.Left;
			dragStart = PointToClient(Control.MousePosition);
		}

		private void Object_MouseMove(object sender, MouseEventArgs e)
		{
			if (!editMode || !dragging || selected == null)
				return;
			Point now = PointToClient(Control.MousePosition);
			selected.Location = new Point(selected.Left + now.X - dragStart.X, selected.Top + now.Y - dragStart.Y);
			dragStart = now;
		}

		private void Object_MouseUp(object sender, MouseEventArgs e)
		{
			if (dragging && selected != null)
				selected.Item.ItemPos = selected.Location;
			dragging = false;
		}

		private static BaseObject ObjectOf(Control control)
		{
			while (control != null && !(control is BaseObject))
				control = control.Parent;
			return (BaseObject)control;
		}
		#endregion

		#region Drawing the group
		private static BaseObject CreateObject(SinItem item)
		{
			switch (item.ItemType)
			{
				case SinItemType.Value:
					return new ValueObj(item);
				case SinItemType.Value10:
					return new NumericValue10Obj(item);
				case SinItemType.Date:
					return new DateObj(item);
				default:
					return new LabelObj(item);
			}
		}

		/// <summary>Builds the selected group's picture and objects again.</summary>
		private void ShowGroup()
		{
			SuspendLayout();
			selected = null;
			foreach (BaseObject obj in objects)
			{
				Controls.Remove(obj);
				obj.Dispose();
			}
			objects.Clear();
			if (BackgroundImage != null)
			{
				BackgroundImage.Dispose();
				BackgroundImage = null;
			}
			Size extent = new Size(200, 100);
			SinGroup group = SelectedGroup;
			if (group != null)
			{
				string picture = group.Background == "" || dataFile == "" ? "" : Path.Combine(Path.GetDirectoryName(dataFile), group.Background);
				if (File.Exists(picture))
				{
					BackgroundImage = Image.FromFile(picture);
					extent = BackgroundImage.Size;
				}
				foreach (SinItem item in group.Items.Values)
				{
					VariableData var = varManager == null ? null : varManager.GetVarData(item.ItemVarName);
					if (var != null)
					{
						item.Writable = var.RW == VariableData.ReadWriteMode.ReadWrite;
						item.Virtualizable = var.Virtual;
						if (item.ItemUseDescriptionAsText)
							item.ItemText = var.Description;
					}
					BaseObject obj = CreateObject(item);
					obj.EditMode = editMode;
					obj.Virtualization = virtualization;
					obj.CheckMinMaxRoutine = CheckMinMax;
					obj.GetTranslationRoutine = (key, def) =>
					{
						// A key the dictionary lacks (one without a section comes back as it is) gives the default.
						string reference = key.StartsWith("%") ? key : "%" + key + "%";
						string text = T.Get(reference, def);
						return text == reference ? def : text;
					};
					obj.OnSetValue += Object_OnSetValue;
					obj.OnVirtualize += Object_OnVirtualize;
					Hook(obj);
					objects.Add(obj);
					Controls.Add(obj);
					obj.UpdateView();
					extent = new Size(Math.Max(extent.Width, obj.Right + 10), Math.Max(extent.Height, obj.Bottom + 10));
				}
			}
			Size = new Size(extent.Width + 4, extent.Height + lblAlarms.Height + 4);
			lblAlarms.Visible = false;
			ResumeLayout();
			Enable(enabled);
			UpdateValues();
		}

		private void Hook(Control control)
		{
			control.MouseDown += Object_MouseDown;
			control.MouseMove += Object_MouseMove;
			control.MouseUp += Object_MouseUp;
			foreach (Control child in control.Controls)
				Hook(child);
		}

		private void RaiseGroupChanged()
		{
			if (OnGroupChanged != null)
				OnGroupChanged(new List<string>(sinContainer.Groups.Keys));
		}
		#endregion

		#region Values typed in
		/// <summary>A value typed in must lie within the variable's Min..Max; outVal is then the limit passed.</summary>
		private bool CheckMinMax(string varName, string inVal, ref string outVal, BaseObject obj)
		{
			VariableData var = varManager == null ? null : varManager.GetVarData(varName);
			if (var == null)
			{
				outVal = inVal;
				return true;
			}
			int raw;
			try
			{
				raw = varManager.VarFromEdit(var, inVal);
			}
			catch (Exception)
			{
				raw = int.MinValue;
			}
			if (raw < var.Min)
			{
				outVal = varManager.VarToShow(var, false, (int)var.Min);
				return false;
			}
			if (raw > var.Max)
			{
				outVal = varManager.VarToShow(var, false, (int)var.Max);
				return false;
			}
			outVal = inVal;
			return true;
		}

		private void Object_OnSetValue(string varName, string value)
		{
			VariableData var = varManager.GetVarData(varName);
			if (var == null)
				return;
			var.WriteValue = varManager.VarFromEdit(var, value);
			varManager.WriteVariableValue(varName);
		}

		private void Object_OnVirtualize(string varName, string value, bool enable)
		{
			VariableData var = varManager.GetVarData(varName);
			if (var == null)
				return;
			if (enable)
				var.WriteValue = varManager.VarFromEdit(var, value);
			var.Mode = enable ? VariableData.RunMode.Virtualized : VariableData.RunMode.Real;
			varManager.Virtualize(varName);
		}

		private static bool TryParse(string text, out double value)
		{
			return double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value)
				|| double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
		}
		#endregion
	}
}
