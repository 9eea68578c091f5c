/*
 * Converts each wrapper-layer enum to and from its WinForms or System.ComponentModel counterpart.
 * Every conversion goes through EnumByName, so a value keeps its member name, not its number. I2W
 * methods take the native value and return the mirror; W2I methods do the reverse. Several enums
 * convert one way only.
 */
using System;
using WF = System.Windows.Forms;

namespace GUIEngine.WorkBench.ControlContainer
{
    /// <summary>
    /// Converts between a mirror enum and its native counterpart by member name (several mirrors
    /// are numbered otherwise than the native ones). Flag combinations convert member by member.
    /// </summary>
    internal static class EnumByName
    {
        /// <summary>
        /// The value becomes its name through ToString and is looked up in T, ignoring case. A flag
        /// combination becomes a comma-separated list of names, which Enum.Parse rebuilds from T's
        /// own numbers. A value with no name becomes digits, which Enum.Parse keeps as that number.
        /// A name that T lacks makes Enum.Parse throw ArgumentException.
        /// </summary>
        public static T Convert<T>(Enum value)
        {
            return (T)Enum.Parse(typeof(T), value.ToString(), true);
        }
    }

    internal class EnumDialogResult
    {
        public static DialogResult I2W_DialogResult(WF.DialogResult value) { return EnumByName.Convert<DialogResult>(value); }
        public static WF.DialogResult W2I_DialogResult(DialogResult value) { return EnumByName.Convert<WF.DialogResult>(value); }
    }

    internal class EnumBoxButtons
    {
        public static WF.MessageBoxButtons W2I_MessageBoxButtons(BoxButtons value) { return EnumByName.Convert<WF.MessageBoxButtons>(value); }
    }

    internal class EnumBoxIcon
    {
        public static WF.MessageBoxIcon W2I_MessageBoxIcon(BoxIcon value) { return EnumByName.Convert<WF.MessageBoxIcon>(value); }
    }

    internal class EnumDockStyle
    {
        public static DockStyle I2W_DockStyle(WF.DockStyle value) { return EnumByName.Convert<DockStyle>(value); }
        public static WF.DockStyle W2I_DockStyle(DockStyle value) { return EnumByName.Convert<WF.DockStyle>(value); }
    }

    internal class EnumDataSourceUpdateMode
    {
        public static DataSourceUpdateMode I2W_DataSourceUpdateMode(WF.DataSourceUpdateMode value) { return EnumByName.Convert<DataSourceUpdateMode>(value); }
        public static WF.DataSourceUpdateMode W2I_DataSourceUpdateMode(DataSourceUpdateMode value) { return EnumByName.Convert<WF.DataSourceUpdateMode>(value); }
    }

    internal class EnumGridItemType
    {
        /// <summary>
        /// Converts a native GridItemType to the mirror one; there is no conversion back.
        /// </summary>
        public static GridItemType I2W_PropertyTabScope(WF.GridItemType value) { return EnumByName.Convert<GridItemType>(value); }
    }

    internal class EnumPropertyTabScope
    {
        /// <summary>
        /// The native type is written out in full because PropertyTabScope alone would mean the
        /// mirror in this namespace.
        /// </summary>
        public static System.ComponentModel.PropertyTabScope W2I_PropertyTabScope(PropertyTabScope value) { return EnumByName.Convert<System.ComponentModel.PropertyTabScope>(value); }
    }

    /// <summary>
    /// The list view and property grid enums.
    /// </summary>
    internal class EnumTranslation
    {
        /// <summary>
        /// Each pair keeps the member name, so a native View.Details maps to whichever mirror
        /// member is named Details, whatever number either enum gives it.
        /// </summary>
        public static View I2W_View(WF.View value) { return EnumByName.Convert<View>(value); }
        public static WF.View W2I_View(View value) { return EnumByName.Convert<WF.View>(value); }
        public static ColumnHeaderStyle I2W_ColumnHeaderStyle(WF.ColumnHeaderStyle value) { return EnumByName.Convert<ColumnHeaderStyle>(value); }
        public static WF.ColumnHeaderStyle W2I_ColumnHeaderStyle(ColumnHeaderStyle value) { return EnumByName.Convert<WF.ColumnHeaderStyle>(value); }
        public static HorizontalAlignment I2W_HorizontalAlignment(WF.HorizontalAlignment value) { return EnumByName.Convert<HorizontalAlignment>(value); }
        public static WF.HorizontalAlignment W2I_HorizontalAlignment(HorizontalAlignment value) { return EnumByName.Convert<WF.HorizontalAlignment>(value); }
        public static PropertySort I2W_PropertySort(WF.PropertySort value) { return EnumByName.Convert<PropertySort>(value); }
        public static WF.PropertySort W2I_PropertySort(PropertySort value) { return EnumByName.Convert<WF.PropertySort>(value); }
    }
}
