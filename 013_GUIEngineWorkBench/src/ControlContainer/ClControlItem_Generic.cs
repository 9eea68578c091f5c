/*
 * Wraps any WinForms control as a dockable container item and works it by name through reflection.
 * A prototype item, normally made by the parameterless constructor, produces new wrappers through
 * GenerateGeneric. Each new wrapper copies the prototype's type code and counts as initialized
 * only when the wrapped object is a Control. RunMethod, GetProperty and SetProperty look up public
 * members on the control's runtime type, so Control must be set before any of them is called.
 */
namespace GUIEngine.WorkBench.ControlContainer
{
    using System;
    using System.Reflection;
    using System.Windows.Forms;

    /// <summary>
    /// An item over any WinForms control (Control): docked like the other items, and reached by
    /// reflection through RunMethod, GetProperty and SetProperty.
    /// </summary>
    public class ClControlItem_Generic : ClControlItem, IControlItem_Generic
    {
        /// <summary>
        /// True once the item holds a real control; GenerateGeneric sets it, and callers may set it
        /// too.
        /// </summary>
        private bool initialized;

        public ClControlItem_Generic()
            : this(null, null, null, (short)CONSTANTS.CONTROLS.GenericItem)
        {
        }

        public ClControlItem_Generic(string Name, string Text, string Context, short Type)
        {
            this.ID = Type;
            this.Text = Text;
            this.Context = Context;
            this.Name = Name;
            this.Visible = true;
            this.needsDocking = true;
        }

        public override void InitForPopulation(IPoint location, ISize size)
        {
            this.Location = location;
            this.Size = size;
        }

        public object GenericControl
        {
            get { return Control; }
        }

        public bool Initialized
        {
            get { return initialized; }
            set { initialized = value; }
        }

        /// <summary>
        /// A new item over the control, named after it.
        /// </summary>
        public IControlItem_Generic GenerateGeneric(object objectToWrap, string Context)
        {
            Control control = objectToWrap as Control;
            // An object that is not a Control gives a null name here, and the next overload leaves
            // the new item's Control null.
            return GenerateGeneric(objectToWrap, Context, (control == null) ? null : control.Name);
        }

        public IControlItem_Generic GenerateGeneric(object objectToWrap, string Context, string Name)
        {
            Control control = objectToWrap as Control;
            // The new item takes this.ID, so every generated wrapper keeps the prototype's type
            // code, by default GenericItem.
            ClControlItem_Generic item = new ClControlItem_Generic(Name, (control == null) ? null : control.Text, Context, this.ID);
            item.Control = control;
            item.Initialized = control != null;
            return item;
        }

        public void RunMethod(string methodName)
        {
            RunMethod(methodName, new object[0]);
        }

        /// <summary>
        /// Calls the control's public method of that name whose parameters take the arguments.
        /// </summary>
        public void RunMethod(string methodName, object[] methodParameters)
        {
            // The runtime type of each argument becomes the signature to look up, and a null
            // argument is looked up as object; for example, new object[] {3} searches for an
            // overload taking Int32.
            Type[] types = new Type[methodParameters.Length];
            for (int i = 0; i < methodParameters.Length; i++)
                types[i] = (methodParameters[i] == null) ? typeof(object) : methodParameters[i].GetType();
            // Only public methods are found, and members of a derived control class count because
            // the lookup uses the runtime type.
            MethodInfo method = Control.GetType().GetMethod(methodName, types);
            if (method == null)
                throw new MissingMethodException(Control.GetType().FullName, methodName);
            method.Invoke(Control, methodParameters);
        }

        public object GetProperty(string propertyName)
        {
            // The lookup is by exact name on the runtime type, so a property that only a subclass
            // declares is found on an instance of that subclass.
            PropertyInfo property = Control.GetType().GetProperty(propertyName);
            if (property == null)
                throw new MissingMemberException(Control.GetType().FullName, propertyName);
            return property.GetValue(Control, null);
        }

        public void SetProperty(string propertyName, object value)
        {
            PropertyInfo property = Control.GetType().GetProperty(propertyName);
            if (property == null)
                throw new MissingMemberException(Control.GetType().FullName, propertyName);
            property.SetValue(Control, value, null);
        }
    }
}
