namespace CommissioningCommon.Sinoptic.Objects {  
  using System;
  using System.Drawing;
  using System.Windows.Forms;
  using System.Collections.Generic;

  /// <summary>
  /// Base for synoptic controls: holds the SinItem, zoom and edit mode, and reports value changes
  /// through OnSetValue and OnVirtualize.
  /// </summary>
  public class BaseObject :UserControl, IObject {

    public delegate void OnSetValueDelegate(string varName, string value);
    public delegate void OnVirtualizeDelegate(string varName, string value, bool enable);

    /// <summary>
    /// Used for checking the desired value agains some Max/min thresholds
    ///   Useful for preventing wrong digits inputs such as unhalted 
    ///   invertes or motors
    /// </summary>
    /// <param name="varName">Name of the variable</param>
    /// <param name="inVal">Value to check</param>
    /// <param name="outVal">Value that the variable will receive</param>
    /// <param name="obj">Synoptic object (BaseObject)</param>
    /// <returns></returns>
    public delegate bool CheckMinMaxDelegate(string varName, string inVal, ref string outVal, BaseObject obj);
    public delegate string GetTranslationDelegate(string key, string @default);
    public delegate bool SaveInfoDelegate(string itemName, string name, object info);
    public delegate bool LoadInfoDelegate(string itemName, string name, out object info);
    //
    #region Private Members
    protected SinItem item;
    protected bool editMode;
    protected ToolTip toolTip;
    protected bool virtualization;
    CheckMinMaxDelegate checkMinMaxRoutine;
    GetTranslationDelegate getTranslationRoutine;
    protected SaveInfoDelegate saveInfoRoutine;
    protected LoadInfoDelegate loadInfoRoutine;
    private System.ComponentModel.IContainer components;
    #endregion

    #region Public Events
    public event OnSetValueDelegate OnSetValue;
    public event OnVirtualizeDelegate OnVirtualize;
    #endregion

    #region Properties
    //Item associated with this visual object
    public SinItem Item {
      get { return item; }
      set {
        item = value;
        // Assigning Item or EditMode repaints straight away through UpdateView.
        UpdateView();
      }
    }

    //Indicates which mode is the object working: View or Edit
    public bool EditMode {
      get { return editMode; }
      set {
        editMode = value;
        UpdateView();
      }
    }

    //Allows Max Min values checking
    //See CheckMinMax function, 
    //  returns true is thresholds are OK and false if validation fails
    public CheckMinMaxDelegate CheckMinMaxRoutine {
      get { return checkMinMaxRoutine; }
      set { checkMinMaxRoutine = value; }
    }

    /// <summary>
    /// Allows using external handlers to get translated text 
    ///   based on language changes, 
    ///   such as internal plugin dictionaries
    /// </summary>
    public GetTranslationDelegate GetTranslationRoutine {
      get { return getTranslationRoutine; }
      set { getTranslationRoutine = value; }
    }

    public SaveInfoDelegate SaveInfoRoutine {
      set { saveInfoRoutine = value; }
      get { return saveInfoRoutine; }
    }
    public LoadInfoDelegate LoadInfoRoutine {
      set {
        loadInfoRoutine = value;
        // InitializeControls runs on every assignment, so overrides can rely on loadInfoRoutine
        // already being set.
        InitializeControls();
      }
      get { return loadInfoRoutine; }
    }

    /// <summary>
    /// Indicates if nonwritable controls could be forced to write  
    ///   on the online system
    /// </summary>
    public bool Virtualization {
      get { return virtualization; }
      set { virtualization = value; }
    }

    bool isSelected;
    public bool IsSelected {
      get { return isSelected; }
      set { isSelected = value; }
    }

    /// <summary>
    /// True while the object is built or values are pushed in, so handlers can tell those writes
    /// from user input.
    /// </summary>
    protected bool updating = true;

    protected float zoomFactor = 1.0f;
    public float ZoomFactor {
      get { return zoomFactor; }
      set { zoomFactor = value; }
    }
    #endregion

    /// <summary>
    /// Leaves item null and skips Initialize, so members that read item must not run on an instance
    /// built this way.
    /// </summary>
    private BaseObject() {
      updating = true;
      SetStyle(ControlStyles.UserPaint |
        ControlStyles.SupportsTransparentBackColor |
        ControlStyles.AllPaintingInWmPaint |
        ControlStyles.OptimizedDoubleBuffer, true);

      InitializeComponent();
      toolTip = new ToolTip();
      updating = false;
    }

    public BaseObject(SinItem item) {
      updating = true;
      SetStyle(ControlStyles.UserPaint |
        ControlStyles.SupportsTransparentBackColor |
        ControlStyles.AllPaintingInWmPaint |
        ControlStyles.OptimizedDoubleBuffer, true);

      InitializeComponent();
      toolTip = new ToolTip();
      // item must be assigned before Initialize, which reads it; zoomFactor is still 1.0 here, so
      // the first layout is unzoomed.
      this.item = item;
      Initialize();
      updating = false;
    }

    #region Public Methods
    /// <summary>
    /// Virtual method to update the internal value of the Object
    /// </summary>
    /// <param name="value"></param>
    public virtual void UpdateValue(string value) {
      // Overrides write the value while the flag is set and must clear it afterwards.
      updating = true;
      #region SET VALUE IN FORM
      #endregion
      updating = false;
    }

    /// <summary>
    /// Virtual method to update the internal value of the Object
    /// </summary>
    /// <param name="value"></param>
    public virtual void UpdateValues(string[] values) {
      updating = true;

      #region SET VALUES IN FORM
      #endregion

      updating = false;
    }

    /// <summary>
    /// Opens the editor window to edit SinItem properties
    /// </summary>
    /// <param name="varNames"></param>
    public virtual void EditProperties(List<string> varNames, List<string> alreadyUsedNames, IVarManager varManager) {
      var winProp = new PropertiesEditor();
      winProp.SinItem = this.item;
      winProp.AlreadyUsedNames = alreadyUsedNames;
      winProp.VarNames = varNames;
      winProp.Location = Util.GetSafeWinLocation(winProp, Control.MousePosition);
      if (winProp.ShowDialog() == DialogResult.OK) {
        // Write flags are refreshed from the variable manager; for an unknown variable they keep
        // their previous values, but the view still repaints.
        VariableData vd = varManager.GetVarData(item.ItemVarName);
        if (vd != null) {
          item.Virtualizable = vd.Virtual;
          item.Writable = (vd.RW == VariableData.ReadWriteMode.ReadWrite);
          if (item.ItemUseDescriptionAsText) {
            item.ItemText = vd.Description;
          }
        }
        UpdateView();
      }
    }

    /// <summary>
    /// Repaints the object acording to internal setings
    /// </summary>
    public virtual void UpdateView() {
    }

    /// <summary>
    /// Allows deactivation of virtualization
    /// </summary>
    public virtual void CancelVirtualization() {
      if (item.Virtualizable) {
        // Cancelling always sends "0" with enable false, and only for virtualizable items.
        CallOnVirtualize(item.ItemVarName, "0", false);
      }
    }

    /// <summary>
    /// Returns true or false depending on conditions for enabling controls:
    ///    Behavior: 
    ///      sinotpic readonly like welder
    ///      sinotpic readonly but virtualizable like analog outputs
    ///      normal sinoptic item like switch
    /// </summary>
    /// <returns></returns>
    public virtual bool ThisControlCanBeEnabled() {
      bool retVal = false;
      // ReadOnly overrides both Writable and virtualization; a virtualizable item is enabled only
      // while Virtualization is on.
      if (item.ItemReadOnly) {
        retVal = false;
      } else if (item.Writable || (Virtualization && item.Virtualizable)) {
        retVal = true;
      } else {
        retVal = false;
      }
      return retVal;
    }
    #endregion

    #region Protected Methods
    /// <summary>
    /// Should be overriden for binding child objects events
    /// </summary>
    protected virtual void InitializeControls() {
    }

    /// <summary>
    /// Calls Set Value Routine
    /// </summary>
    /// <param name="varName"></param>
    /// <param name="value"></param>
    protected void CallOnSetValue(string varName, string value) {
      if (OnSetValue != null)
        OnSetValue(varName, value);
    }

    protected void CallOnVirtualize(string varName, string value, bool enable) {
      if (OnVirtualize != null)
        OnVirtualize(varName, value, enable);
    }

    protected virtual void Initialize() {
      this.Name = item.ItemName;
      this.Location = GetZoomedPoint(item.ItemPos);
      this.Size = GetZoomedSize(item.ItemSize);
      this.Font = item.ItemFont;
      this.BorderStyle = item.ItemBorder ? BorderStyle.FixedSingle : BorderStyle.None;
    }

    /// <summary>
    /// Uses a external function to check the input value against some pre-defined thresholds
    ///   specific for each variable or component
    /// </summary>
    /// <param name="varName">The name of the varioable you will allow</param>
    /// <param name="inVal">Value tho check</param>
    /// <param name="outVal">Value to return depending on internal checking</param>
    /// <returns></returns>
    protected bool CheckMinMax(string varName, string inVal, ref string outVal, BaseObject obj) {
      var retVal = true;
      if (checkMinMaxRoutine != null) {
        // The routine may rewrite outVal to the allowed limit; on failure that limit is what the
        // tooltip shows.
        retVal = checkMinMaxRoutine(varName, inVal, ref outVal, this);

        if (!retVal) {
          // The limit is shown divided by ten for this type, e.g. "125" becomes "12.5"; outVal
          // must be an integer string or int.Parse throws.
          if (obj is NumericValue10Obj) {
            // If we have a value 10, we need to fix the current values.
            outVal = ((float)(int.Parse(outVal) / 10f)).ToString();
          }

          string msg;
          if (getTranslationRoutine != null)
            msg = string.Format(getTranslationRoutine("MinMaxErrorTooltip", "Max/Min value allowed: {0}"), outVal);
          else
            msg = T.Get("%SYNOPTIC.MINMAXALLOWED%", "Max/Min value allowed: {0}", outVal);
          // The centre of the control is offset by Location into parent coordinates; the tooltip
          // stays for 2000 ms.
          var pt = new Point(this.Size.Width / 2, this.Size.Height / 2);
          pt.Offset(this.Location);
          toolTip.Show(msg, (IWin32Window)(this.Parent), pt, 2000);
        }
      } else {
        // Without a routine every value passes unchanged.
        outVal = inVal;
      }
      return retVal;
    }

    protected Size GetZoomedSize(Size size) {
      // Computed from item.ItemSize. Math.Round rounds halves to even: 101 × 1.5 = 151.5 gives
      // 152, while 99 × 1.5 = 148.5 gives 148.
      int newW = (int)Math.Round(item.ItemSize.Width * zoomFactor, 0);
      int newH = (int)Math.Round(item.ItemSize.Height * zoomFactor, 0);
      return new Size(newW, newH);
    }

    protected Point GetZoomedPoint(Point point) {
      // Computed from item.ItemPos, with the same half-to-even rounding as GetZoomedSize.
      int newX = (int)Math.Round(item.ItemPos.X * zoomFactor, 0);
      int newY = (int)Math.Round(item.ItemPos.Y * zoomFactor, 0); ;
      return new Point(newX, newY);
    }
    
    protected string GetTranslation(string @default) {
      string result = @default;
      // An empty key turns translation off. "!UseVarName!" and "!UseItemName!" use the variable or
      // item name as the key. A null or empty translation falls back to the default.
      if (getTranslationRoutine != null && item.ItemTranslationKey != "") {
        var key = item.ItemTranslationKey;
        if (key == "!UseVarName!")
          key = item.ItemVarName;
        else if (key == "!UseItemName!")
          key = item.ItemName;

        if (key != null) {
          var translation = getTranslationRoutine(key, @default);
          if (translation != null && translation != "") {
            result = translation;
          }
        }
      }
      return result;
    }

    protected string GetOptionsTranslation(int value, string @default) {
      return GetOptionsTranslation(value.ToString(), @default);
    }

    protected string GetOptionsTranslation(string value, string @default) {
      string result = @default;
      if (getTranslationRoutine != null && item.ItemTranslationKey != "") {
        var key = item.ItemTranslationKey;
        if (key == "!UseVarName!")
          key = item.ItemVarName;
        else if (key == "!UseItemName!")
          key = item.ItemName;
        // Each option gets its own key; key "Motor" with value 3 looks up "Motor.3".
        key = key + "." + value;
        var translation = getTranslationRoutine(key, @default);
        if (translation != null && translation != "") {
          result = translation;
        }
      }
      return result;
    }
    #endregion

    #region Events
    
    /// <summary>
    /// Handles the Load event of the BaseObject control.  Uses UpdateView().
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void BaseObject_Load(object sender, EventArgs e) {
      // Repaints on Load so the view reflects the item once the control is shown.
      UpdateView();
    }

    /// <summary>
    /// Handles the Paint event of the BaseObject control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Windows.Forms.PaintEventArgs"/> instance containing the event data.</param>
    protected override void OnPaint(PaintEventArgs e) {
      base.OnPaint(e);
      if (isSelected) {
        // Width and height minus 3 keep the 1-pixel frame inside the client area; DrawRectangle
        // covers width + 1 pixels, so on a 50-pixel-wide control it spans pixels 1 to 48.
        e.Graphics.DrawRectangle(new Pen(Color.Blue, 1), 1, 1, this.ClientRectangle.Width - 3, this.ClientRectangle.Height - 3);
      }
    }

    #endregion

    protected override void Dispose(bool disposing) {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.SuspendLayout();
      // 
      // BaseObject
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Transparent;
      this.Name = "BaseObject";
      this.Load += new System.EventHandler(this.BaseObject_Load);
      this.ResumeLayout(false);

    }
    #endregion
  }


}
