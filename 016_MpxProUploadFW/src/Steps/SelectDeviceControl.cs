/*
 * Shows the devices in logic.Devices as a checkable list, and writes each row's tick back to that
 * device's userSelected flag. On Load it translates the labels, sets the title and buttons, and
 * builds the rows in InitGrid. The updating flag keeps the check events that fire during a rebuild
 * from writing back or refusing rows. Ticking a device whose firmware text IsNewer accepts is
 * refused in ItemCheck and undone again in ItemChecked. After each change UpdateView recounts the
 * selection from the dictionary, and a manual add inserts a new device and rebuilds the grid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CommissioningCommon;

namespace MpxProUploadFW.Steps
{
    public partial class SelectDeviceControl : StepControl
    {
        private ToolTip toolTip;
        /// <summary>
        /// True while InitGrid refills the list; both check handlers then skip the newer-firmware
        /// test and the write-back.
        /// </summary>
        private bool updating;

        public SelectDeviceControl()
        {
            InitializeComponent();

			this.step = StepsEnum.SelectDevice;
            this.toolTip = new ToolTip();
			
		}

		private void InitLang()
        {
            this.colAddress.Text = T.Get("%UPLOADFW.ADDRESS%", "Address");
            this.colFW.Text = T.Get("%UPLOADFW.FW%", "Firmware");
            this.colHW.Text = T.Get("%UPLOADFW.HW%", "Hardware ID");
            this.colCompatible.Text = T.Get("%UPLOADFW.COMPATIBLE%", "Compatible");
            this.colStatus.Text = T.Get("%UPLOADFW.STATUS%", "Status");

            this.chkSelectAll.Text = T.Get("%UPLOADFW.SELECTALL%", "Select All");
            this.btnAddManually.Text = T.Get("%UPLOADFW.ADDMANUALLY%", "Add manually");
        }

        private void InitGrid()
        {
			// Set before the rows are rebuilt, because assigning item.Checked below raises the
			// check events, and those must not refuse or write back stored selections.
			updating = true;

            this.lstMain.Items.Clear();

            foreach (UploadLogic.DeviceInfo dev in logic.Devices.Values)
            {
                ListViewItem item = new ListViewItem();
                // Needed so the colors and fonts given to single cells below are used instead of
                // the row's style.
                item.UseItemStyleForSubItems = false;
                // Three digits, so address 7 shows as "007"; lstMain_ItemChecked reads this cell
                // back with int.Parse to find the device, so it must stay a plain number.
                item.Text = dev.Address.ToString("000");
                item.SubItems.Add(logic.GetFormattedFWVersion(dev.FWVersion));
                item.SubItems.Add(dev.HWType.ToString());

                Color backColor = dev.Compatible ? Color.Lime : Color.White;
                string compatible = dev.Compatible ? T.Get("%UPLOADFW.YES%", "Yes") : T.Get("%UPLOADFW.NO%", "No");
                item.SubItems.Add(compatible, Color.Black, backColor, this.Font);

                item.Checked = dev.userSelected;

                // At this point the row has four cells, so the loop styles only those and the
                // status cell added next gets its own colors.
                if (!dev.Compatible && dev.No2CF)
                {
                    // Si hay incompatibilidad y no hay 2cf, ponemos en rojo y salen warnings en el footer

                    foreach (ListViewItem.ListViewSubItem subitem in item.SubItems)
                    {
                        subitem.ForeColor = Color.DarkRed;
                        subitem.Font = new Font(item.Font, FontStyle.Bold);
                    }

                    item.SubItems.Add(
                        T.Get("%UPLOADFW.NOINFO%", "No info"),
                        Color.White,
                        Color.DarkRed,
                        new Font(item.Font, FontStyle.Bold));

                    lblWarning.Text = T.Get("%UPLOADFW.NOINFOWARNING%", "Warning: Incompatible devices without definition file (2cf). Configuration will be lost after update.");

                    // The list shrinks only when the label is first shown, so several such devices
                    // or later rebuilds shrink it only once.
                    if (!lblWarning.Visible)
                    {
                        lstMain.Height -= lblWarning.Height;
                    }

                    lblWarning.Visible = true;
                }
                else
                {
                    item.SubItems.Add(T.Get("%UPLOADFW.OK%", "Ok"),
                        Color.White,
                        Color.Lime,
                        item.Font);
                }

                this.lstMain.Items.Add(item);
            }

			UpdateView();
			updating = false;
		}

        private void CheckAll(bool check)
        {
            foreach (ListViewItem item in lstMain.Items)
            {
                item.Checked = check;
            }
        }

		private void UpdateView()
		{
			// The middle argument starts false and becomes true if any device in the dictionary is
			// selected.
			SetButtons(true, false, true);

			int selected = 0;
			foreach(UploadLogic.DeviceInfo dev in logic.Devices.Values)
			{
				if (dev.userSelected)
				{
					SetButtons(true, true, true);					
				}

				if (dev.userSelected)
				{
					selected ++;
				}
			}

			lblSel.Text = T.Get("%UPLOADFW.SELECTEDITEMS%", "Current selected {0} items", selected);

			// Select All follows only the two extremes: 3 of 5 selected leaves it unchanged. With
			// no devices, 0 equals Count, so the box is checked.
			if (selected == logic.Devices.Count)
			{
				this.chkSelectAll.Checked = true;
			}
			else if (selected == 0)
			{
				this.chkSelectAll.Checked = false;
			}
		}

        private void SelectDeviceControl_Load(object sender, EventArgs e)
        {
            InitLang();
            base.SetTitle(T.Get("%UPLOADFW.SELECTDEVICES%", "Select Devices to upgrade"), Color.LightYellow);
            SetButtons(true, false, true);
            InitGrid();
        }

        private void lstMain_ItemCheck(object sender, ItemCheckEventArgs e)
        {
			if (updating)
				return;

            // Only new ticks are tested; column 1 holds the firmware text that InitGrid formatted,
            // and that text is what IsNewer receives.
            if (e.NewValue == CheckState.Checked)
            {
                ListViewItem item = lstMain.Items[e.Index];
                if (logic.IsNewer(item.SubItems[1].Text))
                {
                    // Si la version del dispositivo que se pretende seleccionar es mas alta que la actual, lo capamos
                    this.toolTip.SetToolTip(this.lstMain, T.Get("%UPLOADFW.NEWERFW%", "Device has a newer firmware version. Downgrade is not allowed."));

                    e.NewValue = CheckState.Unchecked;
                }

            }
        }

        private void lstMain_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // Mono's ListView checks the item even when ItemCheck turned NewValue back: undone here.
            if (!updating && e.Item.Checked && logic.IsNewer(e.Item.SubItems[1].Text))
            {
                e.Item.Checked = false;
                return;
            }
			if (!updating)
			{
				// Column 0 text "007" parses to 7, the dictionary key.
				int address = int.Parse(e.Item.SubItems[0].Text);

                if (logic.Devices.ContainsKey(address))
				{
					UploadLogic.DeviceInfo dev = logic.Devices[address];
					dev.userSelected = e.Item.Checked;
					// Storing dev again under its key makes sure the change reaches the
					// dictionary, even if DeviceInfo is a value type.
					logic.Devices.Remove(address);
					logic.Devices.Add(address, dev);
				}
			}

			UpdateView();
		}

        private void chkSelectAll_Click(object sender, EventArgs e)
        {
            // Each item.Checked change raises the list's check events, so newer-firmware rows are
            // still refused one by one and each accepted change is written back.
            CheckAll(chkSelectAll.Checked);
        }

        private void btnAddManually_Click(object sender, EventArgs e)
        {
            // Solo se pueden añadir manualmente los no incluidos en la lista inicial (si hubiera error escaneando la red, se aún podría añadirlos manualmente si los conocemos)
            List<string> options = new List<string>();
            // Offers addresses 1 to 206 that are not yet in the dictionary.
            for (int i = 1; i < 207; i++)
            {
                if (!logic.Devices.ContainsKey(i))
                {
                    options.Add(i.ToString());
                }
            }
            AddManually form = new AddManually();
            form.Options = options;
            Point pAdd = form.Controls["btnAdd"].Location;
            Point cursor = System.Windows.Forms.Control.MousePosition;
            // Moves the dialog up and left by btnAdd's position plus 30 pixels, so that button
            // opens near the pointer.
            cursor.Offset(-pAdd.X - 30, -pAdd.Y - 30);
            form.Location = CommissioningCommon.Util.GetSafeWinLocation(form, cursor);

            if (form.ShowDialog() == DialogResult.OK)
            {
                int address = int.Parse(form.SelectedOption);
                // An address of 0 adds nothing.
                if (address != 0)
                {

                    UploadLogic.DeviceInfo new_device = new UploadLogic.DeviceInfo();
                    new_device.Address = address;
                    new_device.userSelected = true;
                    new_device.ManualAdded = true; // Para poder pasarlo a UpgradeDevices cuando boton 'Upgrade Selected Devices'
                    // The new device starts selected, so InitGrid shows its row ticked.
                    logic.Devices.Add(address, new_device);
                    InitGrid();
                }
            }
        }
    }
}
