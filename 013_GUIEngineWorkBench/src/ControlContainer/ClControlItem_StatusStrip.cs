/*
 * Wraps a WinForms StatusStrip so callers can fill a status bar with labels, buttons, text boxes,
 * images, spacers and progress bars, and then read or change them by index or by name. Each Add
 * method builds a ToolStrip item, appends it, and returns the index that the int-based SetText,
 * SetImage, SetValue, ShowItem and RemoveItem overloads later take. Clicks and key presses from
 * the strip and its items are passed on through this class's events. A name-keyed parameter set or
 * a ClKeyEventArgs wrapper goes with each event. The auto-complete text boxes all share one string
 * collection. The Invoke helpers, SetText and AddProgressBar move work onto the strip's UI thread.
 */
namespace GUIEngine.WorkBench.ControlContainer
{
    #region USE

    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Drawing;



    using GUIEngine.WorkBench.ControlEventArgs;
    using GUIEngine.WorkBench.Global;
    using ObjectStore.ui;

    #endregion USE

    public class ClControlItem_StatusStrip : ClControlItem, IControlItem_StatusStrip
    {
        #region Global variables

        /// <summary>
        /// Created on first use and shared by every text box passed to UpdateAutoCompletititon, so
        /// a string added for one key is offered by all of them.
        /// </summary>
        private AutoCompleteStringCollection colStrings;

        #endregion Global variables

        #region Events

        #region Handlers

        /// <summary>
        /// Raised by Bar_Click when the strip itself is clicked, with ID and NAME in the parameter
        /// set.
        /// </summary>
        public event EventStatusStripClickDelegate StatusStripBar_Click;

        /// <summary>
        /// Raised by Item_Click with the clicked item's name and runtime type added to ID and NAME.
        /// </summary>
        public event EventStatusStripPanelClickDelegate StatusStripPanel_Click;

        /// <summary>
        /// Raised by button_Click with the button's name; buttons from AddButton are wired to it.
        /// </summary>
        public event EventStatusStripItemClickDelegate StatusStripItem_Click;

        /// <summary>
        /// Raised for key presses in text boxes created by AddTextBox, wrapping the native
        /// KeyEventArgs.
        /// </summary>
        public event EventKeyDown StatusStripItem_KeyDown;

        public event EventKeyUp StatusStripItem_KeyUp;

        #endregion Handlers

        #region Delegates for Invoke

        /// <summary>
        /// Returns null without running the delegate when the strip is disposed or has no window
        /// handle yet, because Control.Invoke needs a live handle.
        /// </summary>
        public object Invoke(Delegate method)
        {
            if (!StatusStrip.IsDisposed && StatusStrip.IsHandleCreated)
            {
                return StatusStrip.Invoke(method);
            }
            return null;
        }

        /// <summary>
        /// Same guard as Invoke; a null result means the delegate was never queued.
        /// </summary>
        public IAsyncResult BeginInvoke(Delegate method)
        {
            if (!StatusStrip.IsDisposed && StatusStrip.IsHandleCreated)
            {
                return StatusStrip.BeginInvoke(method);
            }
            return null;
        }

        public object Invoke(Delegate method, Object[] parameters)
        {
            if (!StatusStrip.IsDisposed && StatusStrip.IsHandleCreated)
            {
                return StatusStrip.Invoke(method, parameters);
            }
            return null;
        }

        public IAsyncResult BeginInvoke(Delegate method, Object[] parameters)
        {
            if (!StatusStrip.IsDisposed && StatusStrip.IsHandleCreated)
            {
                return StatusStrip.BeginInvoke(method, parameters);
            }
            return null;
        }

        #endregion Delegates for Invoke

        #region EventHandlers

        /// <summary>
        /// Sends the control's ID and Name with the click, so one handler can serve several status
        /// strips.
        /// </summary>
        private void Bar_Click(object sender, EventArgs e)
        {
            EventElementParams cOutEvArgs = new EventElementParams();

            cOutEvArgs.Add("ID", ID);
            cOutEvArgs.Add("NAME", Name);

            // Exec event
            if (StatusStripBar_Click != null)
            {
                StatusStripBar_Click(sender, new ClEventArgs(e), cOutEvArgs);

            }
        }

        private void Item_Click(object sender, EventArgs e)
        {
            EventElementParams cOutEvArgs = new EventElementParams();
            // The sender is expected to be a ToolStripItem; its Name and type identify which item
            // was clicked.
            ToolStripItem tsClicked = sender as ToolStripItem;
            ToolStrip tsOwner = tsClicked.Owner;

            cOutEvArgs.Add("ID", ID);
            cOutEvArgs.Add("NAME", Name);
            cOutEvArgs.Add("ITEM", tsClicked.Name);
            cOutEvArgs.Add("TYPE", tsClicked.GetType().ToString());

            // Exec event
            if (StatusStripPanel_Click != null)
            {
                StatusStripPanel_Click(sender, new ClEventArgs(e), cOutEvArgs);

            }
        }

        #endregion EventHandlers

        #region PropItem

        /// <summary>
        /// Looks an item up by its Name; the string indexer of ToolStripItemCollection yields null
        /// when no item has that key.
        /// </summary>
        public object this[string ItemKey]
        {
            get
            {
                return StatusStrip.Items[ItemKey];
            }
        }

        /// <summary>
        /// Index lookup; an index outside 0..Count-1 throws.
        /// </summary>
        public object this[int ItemIndex]
        {
            get
            {
                return StatusStrip.Items[ItemIndex];
            }
        }

        #endregion PropItem
        #endregion Events

        /// <summary>
        /// Chains with all nulls and Type -1, so a default instance has ID -1 and no name.
        /// </summary>
        public ClControlItem_StatusStrip()
            : this(null, null, null, -1)
        {
        }

        /// <summary>
        /// Type is stored as the control's ID, which Bar_Click and Item_Click later report as "ID".
        /// </summary>
        public ClControlItem_StatusStrip(string Name, string Text, string Context, short Type)
            : base()
        {

            ID = Type;

            this.Text = Text;
            this.Context = Context;
            this.Visible = true;


            // The StatusStrip is created here and held in the base Control, so every later cast of
            // Control to StatusStrip relies on this assignment.
            Control = new StatusStrip();
            StatusStrip tb = (StatusStrip)Control;
            this.Name = Name;
            needsDocking = false;
            tb.AutoSize = true;
            tb.ShowItemToolTips = true;
            // Table layout is what lets labels added with Spring = true stretch over the free
            // width.
            tb.LayoutStyle = ToolStripLayoutStyle.Table;
            tb.Stretch = true;
            tb.RenderMode = ToolStripRenderMode.ManagerRenderMode;
            tb.GripStyle = ToolStripGripStyle.Visible;
            tb.BackColor = SystemColors.Control;
            
            // Only the strip's own Click is wired here; item clicks reach callers through the
            // handlers attached in AddButton and AddTextBox.
            StatusStrip.Click += new EventHandler(Bar_Click);
        }

        private void ClControlItem_StatusStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (StatusStripItem_Click != null)
            {
                StatusStripItem_Click(this, e.ClickedItem.Name);
            }
        }

        /// <summary>
        /// Stores the given location and size on the base item.
        /// </summary>
        public override void InitForPopulation(IPoint location, ISize size)
        {
            Location = location;
            Size = size;
        }

        /// <summary>
        /// Yields null when Control holds something that is not a StatusStrip.
        /// </summary>
        internal StatusStrip StatusStrip
        {
            get
            {
                return this.Control as StatusStrip;
            }
            set
            {
                Control = value;
            }
        }

        /// <summary>
        /// The passed object must be a ToolStripItem; its Name is overwritten with the given name
        /// before it is appended.
        /// </summary>
        public int Add(string Name, object ToolstripControl)
        {
            ToolStripItem ctl = ToolstripControl as ToolStripItem;
            ctl.Name = Name;
            return (Control as StatusStrip).Items.Add(ctl);
        }

        public int AddText(string Name, string Text)
        {
            return AddText(Name, Text, false);
        }

        /// <summary>
        /// Returns the new item's index. With Spring = true the label takes up the width left over
        /// by the other items.
        /// </summary>
        public int AddText(string Name, string Text, bool Spring)
        {
            ToolStripStatusLabel stl = new ToolStripStatusLabel();
            stl.Name = Name;
            stl.Text = Text;
            stl.Spring = Spring;
            stl.DisplayStyle = ToolStripItemDisplayStyle.Text;
            stl.Visible = true;
            return (Control as StatusStrip).Items.Add(stl);
        }

        /// <summary>
        /// A Width of zero or less keeps AutoSize on. For example, Width 120 turns AutoSize off so
        /// the label stays 120 pixels wide whatever its text.
        /// </summary>
        public int AddText(string Name, string Text, bool Spring, int Width)
        {
            ToolStripStatusLabel stl = new ToolStripStatusLabel();
            stl.Name = Name;
            stl.Text = Text;
            stl.Spring = Spring;
            if (Width <= 0)
            {
                stl.AutoSize = true;
            }
            else
            {
                stl.AutoSize = false;
                stl.Width = Width;
            }
            stl.DisplayStyle = ToolStripItemDisplayStyle.Text;
            stl.Visible = true;
            return (Control as StatusStrip).Items.Add(stl);
        }

        /// <summary>
        /// Each button is wired to button_Click, which raises StatusStripItem_Click with the
        /// button's name; a null image leaves the button text-only.
        /// </summary>
        public int AddButton(string Name, string Text, int Width, System.Drawing.Image im)
        {
            ToolStripButton stl = new ToolStripButton();
            stl.Name = Name;
            stl.Text = Text;
            stl.Width = Width;
            stl.Click += new EventHandler(button_Click);
            if (im != null)
            {
                stl.Image = im;
            }

            return (Control as StatusStrip).Items.Add(stl);
        }

        /// <summary>
        /// Takes the wrapped System.Drawing.Image from the IImage; if InternalObject is not an
        /// Image, the cast gives null and the button gets no image.
        /// </summary>
        public int AddButton(string Name, string Text, int Width, IImage im)
        {
            ToolStripButton stl = new ToolStripButton();
            stl.Name = Name;
            stl.Text = Text;
            stl.Width = Width;
            stl.Click += new EventHandler(button_Click);
            if (im != null)
            {
                stl.Image = im.InternalObject as System.Drawing.Image;
            }

            return (Control as StatusStrip).Items.Add(stl);
        }

        /// <summary>
        /// Wraps an arbitrary WinForms control in a ToolStripControlHost and names the host after
        /// the control, so name lookups find it.
        /// </summary>
        public int AddControl(object control)
        {
            ToolStripControlHost c = new ToolStripControlHost(control as Control);
            c.Name = (control as Control).Name;
            return (Control as StatusStrip).Items.Add(c);
        }

        private void button_Click(object sender, EventArgs e)
        {
            if (StatusStripItem_Click != null)
            {
                // Only ToolStripButton senders are forwarded, so the name passed on always comes
                // from a button.
                if (sender is ToolStripButton)
                {
                    StatusStripItem_Click(sender, ((ToolStripButton)sender).Name);
                }
            }
        }

        /// <summary>
        /// Creates a small-font auto-complete text box. Its suggestions come from the shared
        /// collection that UpdateAutoCompletititon fills.
        /// </summary>
        public int AddTextBox(string Name, string Text, int Width)
        {
            ToolStripTextBox stl = new ToolStripTextBox();
            stl.Name = Name;
            stl.Text = Text;
            stl.Width = Width;
            // Leaves a 6-pixel margin inside the strip, for example a 22-pixel strip gives a
            // 16-pixel box.
            stl.Height = (Control as StatusStrip).Height - 6;
            stl.Visible = true;
            stl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            stl.Anchor = System.Windows.Forms.AnchorStyles.Top;
            stl.Font = new Font("Small Fonts", 6.75f);
            stl.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            stl.AutoCompleteSource = AutoCompleteSource.CustomSource;
            stl.SelectAll();

            // Key events are forwarded through StatusStripItem_KeyDown and StatusStripItem_KeyUp.
            stl.KeyDown += new KeyEventHandler(textBox_KeyDown);
            stl.KeyUp += new KeyEventHandler(textBox_KeyUp);

            return (Control as StatusStrip).Items.Add(stl);
        }

        /// <summary>
        /// Does nothing when ItemKey names no text box or the array is null or empty. Null or empty
        /// entries are skipped, and the rest are appended to the shared collection before it is
        /// assigned to the text box.
        /// </summary>
        public void UpdateAutoCompletititon(string[] strCol, string ItemKey)
        {
            ToolStripItem tsItem = StatusStrip.Items[ItemKey];

            if (tsItem != null && tsItem is ToolStripTextBox)
            {
                ToolStripTextBox tsTextbox = tsItem as ToolStripTextBox;

                if (tsTextbox != null && strCol != null && strCol.Length > 0)
                {
                    if (colStrings == null)
                    {
                        colStrings = new AutoCompleteStringCollection();
                    }

                    foreach (string str in strCol)
                    {
                        if (!string.IsNullOrEmpty(str))
                        {
                            colStrings.Add(str);
                        }
                    }

                    tsTextbox.AutoCompleteCustomSource = colStrings;
                }
            }
        }

        /// <summary>
        /// Single-string form of the method above; a null or empty string leaves everything
        /// unchanged.
        /// </summary>
        public void UpdateAutoCompletititon(string str, string ItemKey)
        {
            ToolStripItem tsItem = StatusStrip.Items[ItemKey];

            if (tsItem != null && tsItem is ToolStripTextBox)
            {
                ToolStripTextBox tsTextbox = tsItem as ToolStripTextBox;

                if (tsTextbox != null && !string.IsNullOrEmpty(str))
                {
                    if (colStrings == null)
                    {
                        colStrings = new AutoCompleteStringCollection();
                    }

                    colStrings.Add(str);
                    tsTextbox.AutoCompleteCustomSource = colStrings;
                }
            }
        }

        private void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (StatusStripItem_KeyDown != null)
            {
                StatusStripItem_KeyDown(sender, new ClKeyEventArgs(e));
            }
        }

        private void textBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (StatusStripItem_KeyUp != null)
            {
                StatusStripItem_KeyUp(sender, new ClKeyEventArgs(e));
            }
        }

        /// <summary>
        /// Called from a worker thread, it marshals itself onto the UI thread with the same
        /// arguments and returns once the call completes; the index must exist or the item lookup
        /// throws.
        /// </summary>
        public void SetText(int Id, string Text)
        {
            StatusStrip ctl = Control as StatusStrip;
            if (ctl.InvokeRequired)
            {
                ctl.Invoke(new SetTextISDelegate(SetText), new object[] { Id, Text });
                return;
            }
            ctl.Items[Id].Text = Text;
        }

        private void _SetText(string Name, string Text)
        {
            this.SetText(Name, Text);
        }

        /// <summary>
        /// Re-enters through _SetText on the UI thread; an unknown name leaves every item
        /// unchanged.
        /// </summary>
        public void SetText(string Name, string Text)
        {
            StatusStrip ctl = Control as StatusStrip;
            if (ctl.InvokeRequired)
            {
                ctl.Invoke(new SetTextSSDelegate(_SetText), new object[] { Name, Text });
                return;
            }

            if ((Control as StatusStrip).Items[Name] != null)
            {
                (Control as StatusStrip).Items[Name].Text = Text;
                return;
            }
        }

        private delegate void SetTextISDelegate(int Id, string Text);
        private delegate void SetTextSSDelegate(string Name, string Text);

        /// <summary>
        /// Unlike SetText, these getters do not marshal and throw when the index or name matches no
        /// item.
        /// </summary>
        public string GetText(int Id)
        {
            return (Control as StatusStrip).Items[Id].Text;
        }

        public string GetText(string Name)
        {
            return (Control as StatusStrip).Items[Name].Text;
        }

        public int AddImage(string Name, Image Img)
        {
            ToolStripLabel stl = new ToolStripLabel(Img);

            stl.Name = Name;
            stl.Text = Name;
            stl.ImageScaling = ToolStripItemImageScaling.SizeToFit;
            stl.DisplayStyle = ToolStripItemDisplayStyle.Image;
            return (Control as StatusStrip).Items.Add(stl);
        }

        /// <summary>
        /// Returns -1 and adds nothing when the image is not a ClImage; otherwise it behaves like
        /// AddImage(string, Image).
        /// </summary>
        public int AddImage(string Name, IImage Img)
        {
            ClImage img = Img as ClImage;
            if (img != null)
            {
                ToolStripLabel stl = new ToolStripLabel(img.InternalObject as Image);
                stl.Name = Name;
                stl.Text = Name;
                stl.ImageScaling = ToolStripItemImageScaling.SizeToFit;
                stl.DisplayStyle = ToolStripItemDisplayStyle.Image;
                return (Control as StatusStrip).Items.Add(stl);
            }

            return -1;
        }

        public void SetImage(int Id, Image Img)
        {
            (Control as StatusStrip).Items[Id].Image = Img;
        }

        public void SetImage(string Name, Image Img)
        {
            (Control as StatusStrip).Items[Name].Image = Img;
        }

        /// <summary>
        /// Takes the wrapped Bitmap from the ClImage; other IImage implementations are ignored.
        /// </summary>
        public void SetImage(int Id, IImage Img)
        {
            ClImage img = Img as ClImage;
            if (img != null)
            {
                (Control as StatusStrip).Items[Id].Image = (Image)(img.InternalObject as System.Drawing.Bitmap);
            }
        }

        /// <summary>
        /// Checks that Control exists and the key is present, so an unknown name or an unknown
        /// image type is ignored rather than thrown.
        /// </summary>
        public void SetImage(string Name, IImage Img)
        {
            ClImage img = Img as ClImage;
            if (img != null)
            {
                if (Control != null)
                {
                    if ((Control as StatusStrip).Items.ContainsKey(Name))
                    {
                        (Control as StatusStrip).Items[Name].Image = (Image)(img.InternalObject as System.Drawing.Bitmap);
                    }
                }
            }
        }

        /// <summary>
        /// Defaults to width 100, range 0 to 100, value 0 and step 5, with no tooltip and block
        /// style.
        /// </summary>
        public int AddProgressBar(string Name)
        {
            return AddProgressBar(Name, 100, 0, 0, 100, 5, string.Empty, false, 0);
        }

        /// <summary>
        /// Min, max, value and step are passed as zero because a marquee bar ignores them; Interval
        /// becomes the animation speed.
        /// </summary>
        public int AddProgressBarWithMarquee(string Name, int Width, string ToolTipText, int Interval)
        {
            return AddProgressBar(Name, Width, 0, 0, 0, 0, ToolTipText, true, Interval);
        }

        public int AddProgressBar(string Name, int Width, int Value, int Minimum, int Maximum, int Step, string ToolTipText)
        {
            return AddProgressBar(Name, Width, Value, Minimum, Maximum, Step, ToolTipText, false, 0);
        }

        public delegate int FunctionHandler_ap(string Name, int Width, int Value, int Minimum, int Maximum, int Step, string ToolTipText, bool WithMarquee, int Interval);

        /// <summary>
        /// Runs l_AddProgressBar on the strip's thread when its handle exists, otherwise through
        /// Invoker.Instance.MainInvoke. Any exception, including one thrown inside the delegate,
        /// turns into -1, so a caller cannot tell a failed add from the cause.
        /// </summary>
        internal int AddProgressBar(string Name, int Width, int Value, int Minimum, int Maximum, int Step, string ToolTipText, bool WithMarquee, int Interval)
        {
            int ret = -1;
            try
            {
                FunctionHandler_ap pAddProgressBar = new FunctionHandler_ap(l_AddProgressBar);
                if (Control.IsHandleCreated)
                {
                    ret = (int)((StatusStrip)Control).Invoke(pAddProgressBar, new object[] { Name, Width, Value, Minimum, Maximum, Step, ToolTipText, WithMarquee, Interval });

                }
                else
                {
                    ret = (int)Invoker.Instance.MainInvoke(pAddProgressBar, new object[] { Name, Width, Value, Minimum, Maximum, Step, ToolTipText, WithMarquee, Interval });
                }
            }
            catch (Exception)
            {
                ret = -1;
            }
            return ret;
        }

        /// <summary>
        /// Must run on the UI thread. Layout is suspended so that adding the bar causes a single
        /// relayout; it is resumed also when building the bar throws.
        /// </summary>
        public int l_AddProgressBar(string Name, int Width, int Value, int Minimum, int Maximum, int Step, string ToolTipText, bool WithMarquee, int Interval)
        {
            (Control as StatusStrip).SuspendLayout();
            try
            {
                // The name is also passed to the constructor and set again on the next line.
                ToolStripProgressBar pb = new ToolStripProgressBar(Name);
                pb.Name = Name;
                pb.Width = Width;
                pb.Style = ((WithMarquee) ? ProgressBarStyle.Marquee : ProgressBarStyle.Blocks);
                if (WithMarquee)
                {
                    pb.MarqueeAnimationSpeed = Interval;
                }
                else
                {
                    // The range comes first, so Value is checked against it.
                    pb.Minimum = Minimum;
                    pb.Maximum = Maximum;
                    pb.Value = Value;
                    pb.Step = Step;
                }
                pb.Text = ToolTipText;
                pb.ToolTipText = ToolTipText;
                // Height is fixed at 16 pixels and the width repeats the Width argument.
                pb.Size = new Size(Width, 16);

                // AutoToolTip is turned on only when a tooltip text is given; an empty text leaves
                // the default in place.
                if (ToolTipText != string.Empty)
                {
                    pb.AutoToolTip = true;
                }

                int ipb = -1;
                ipb = (Control as StatusStrip).Items.Add(pb);
                return ipb;
            }
            finally
            {
                (Control as StatusStrip).ResumeLayout();
            }
        }

        /// <summary>
        /// Clamps the value into the bar's range before setting it. For example, with Minimum 0 and
        /// Maximum 100 a Value of 150 becomes 100 and -5 becomes 0, so setting Value does not throw
        /// for being out of range.
        /// </summary>
        public void SetValue(int Id, int Value)
        {
            ToolStripProgressBar pb = (Control as StatusStrip).Items[Id] as ToolStripProgressBar;
            int valueTp = Value;
            if (pb.Minimum > Value)
            {
                valueTp = pb.Minimum;
            }
            if (pb.Maximum < Value)
            {
                valueTp = pb.Maximum;
            }
            pb.Value = valueTp;
        }

        /// <summary>
        /// Returns -1 when the item at Id is not a progress bar; the index must still be inside the
        /// collection.
        /// </summary>
        public int GetProgressBarValue(int Id)
        {
            ToolStripProgressBar pb = (Control as StatusStrip).Items[Id] as ToolStripProgressBar;
            if (pb == null)
            {
                return -1;
            }
            return pb.Value;
        }

        public int GetProgressBarMaximum(int Id)
        {
            ToolStripProgressBar pb = (Control as StatusStrip).Items[Id] as ToolStripProgressBar;
            if (pb == null)
            {
                return -1;
            }
            return pb.Maximum;
        }

        public int GetProgressBarMinimum(int Id)
        {
            ToolStripProgressBar pb = (Control as StatusStrip).Items[Id] as ToolStripProgressBar;
            if (pb == null)
            {
                return -1;
            }
            return pb.Minimum;
        }

        /// <summary>
        /// Items other than progress bars are left untouched.
        /// </summary>
        public void EnableProgressBar(int Id, bool enable)
        {
            ToolStripProgressBar pb = (Control as StatusStrip).Items[Id] as ToolStripProgressBar;
            if (pb != null)
            {
                pb.Enabled = enable;
            }
        }

        /// <summary>
        /// Turning AutoSize off makes the label keep the given Width as empty fixed padding.
        /// </summary>
        public int AddFixedSpace(string Name, int Width)
        {
            ToolStripItem stl = new ToolStripLabel();
            stl.Name = Name;
            stl.Text = string.Empty;
            stl.AutoToolTip = false;
            stl.AutoSize = false;
            stl.Width = Width;
            return (Control as StatusStrip).Items.Add(stl);
        }

        /// <summary>
        /// An empty spring label pushes the items after it to the far end of the strip.
        /// </summary>
        public int AddResizableSpace(string Name)
        {
            return AddText(Name, string.Empty, true);
        }

        /// <summary>
        /// Linear scan returning the first index whose Name matches exactly, or -1 when none does.
        /// </summary>
        public int SearchItem(string Name)
        {
            for (int i = 0; i < (Control as StatusStrip).Items.Count; i++)
            {
                if ((Control as StatusStrip).Items[i].Name == Name)
                {
                    return i;
                }
            }
            return -1;
        }

        public void ShowItem(int Id, bool bShow)
        {
            (Control as StatusStrip).Items[Id].Visible = bShow;
        }

        public void ShowItem(string key, bool bShow)
        {
            (Control as StatusStrip).Items[key].Visible = bShow;
        }

        /// <summary>
        /// Matches by plain name prefix with no separator. For example, Context "Doc" also affects
        /// an item named "Document"; a null or empty Context does nothing.
        /// </summary>
        public void ShowItems(string Context, bool bShow)
        {
            if (Context == null || Context == string.Empty)
            {
                return;
            }

            foreach (ToolStripItem item in StatusStrip.Items)
            {
                if (item.Name.StartsWith(Context))
                {
                    item.Visible = bShow;
                }
            }
        }

        /// <summary>
        /// Removing by index moves every later item down one place, so indexes returned earlier by
        /// the Add methods can point at other items afterwards.
        /// </summary>
        public void RemoveItem(int Id)
        {
            (Control as StatusStrip).Items.RemoveAt(Id);
            (Control as StatusStrip).Refresh();
        }

        public void RemoveItem(string key)
        {
            (Control as StatusStrip).Items.RemoveByKey(key);
            (Control as StatusStrip).Refresh();
        }

        /// <summary>
        /// Matches only names starting with Context followed by a dot, for example "Doc." matches
        /// "Doc.Page" but not "Document". Matches are gathered first because removing items while
        /// enumerating the collection would throw.
        /// </summary>
        public void ClearItems(string Context)
        {
            List<ToolStripItem> itemsToRemove = new List<ToolStripItem>();
            foreach (ToolStripItem tsItem in (Control as StatusStrip).Items)
            {
                if (tsItem.Name.StartsWith(Context + "."))
                {
                    itemsToRemove.Add(tsItem);
                }
            }

            foreach (ToolStripItem ritem in itemsToRemove)
            {
                StatusStrip.Items.Remove(ritem);
            }

            itemsToRemove = null;
        }

        public System.Windows.Forms.Control StatusStripControl 
        {
            get
            {
                return Control;
            }       
        }

        /// <summary>
        /// Hides the base property so that setting it also shows or hides the underlying
        /// StatusStrip, not just the stored flag.
        /// </summary>
        public new bool Visible
        {
            get { return base.Visible; }
            set
            {
                if (StatusStrip != null)
                {
                    StatusStrip.Visible = value;
                }
                base.Visible = value;
            }
        }
    }
}
