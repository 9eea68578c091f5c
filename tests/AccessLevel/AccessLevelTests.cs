/*
 * Drives the Access levels page through the running program's own windows and checks what the
 * plug-in's variable manager holds afterwards. The constructor chooses the first model on Home and
 * clicks group bar item 3 to open the page. Dispose goes back to Home and restores the plug-in's
 * state. Each dialog a step opens is handled by Answering: it hooks Application.Idle, so the
 * dialog is answered while the step that opened it is still blocked. Private controls and handlers
 * are reached by reflection through their field and method names, so renaming any of them breaks
 * these tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using CommissioningCommon;
using CommissioningConfAccessLevel;
using CommissioningMPXPro;
using Crownwood.DotNetMagic.Controls;
using File2CFHelper.HighLevel;
using GUIEngine.Toolbox;
using GUIEngine.WorkBench;
using Xunit;

namespace Tests.Starter.AccessLevel
{
    /// <summary>
    /// The Access levels page (CommissioningConfAccessLevel) in the started program, opened from the
    /// MPXPro plug-in's group bar (item 3) on its shipped sample .2cf/.2cd, the model chosen on Home.
    /// Each test leaves the plug-in as it found it: the variables and levels of the files, Home shown.
    /// </summary>
    public class AccessLevelTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so the constructor and Dispose run around
        /// every test.
        /// </summary>
        private readonly MPXProPlugin plugin = StartedProgram.Plugin<MPXProPlugin>(StartedProgram.MPXPro);
        /// <summary>
        /// Holds the texts of windows that no answer was given for; every test asserts it is empty,
        /// so an extra prompt fails the test.
        /// </summary>
        private readonly List<string> unexpected = new List<string>();
        /// <summary>
        /// The GUID makes each test's project file unique, so no test reads a file another test
        /// saved.
        /// </summary>
        private readonly string project = Path.Combine(Path.GetTempPath(), "acl-" + Guid.NewGuid().ToString("N") + ".2cw");

        public AccessLevelTests()
        {
            Control home = (Control)WorkBench.DocumentContainer.Search(StartedProgram.MPXPro + ".Home").Document;
            ((ComboBox)home.Controls.Find("cbxCode", true)[0]).Text = plugin.ModelsManager.GetModels()[0];
            // Lets the combo box's handlers run for the new model before the page is opened.
            Application.DoEvents();
            GroupBarItem(3);
            Assert.NotNull(Page);
        }

        public void Dispose()
        {
            // Home again (the page closed without saving), with the files' levels and variables.
            Answering(() => GroupBarItem(1), Page != null && Page.Modified ? new[] { Press("No") } : new Action<Form>[0]);
            // Access level 1 is restored because a test may have taken User, which is level 3.
            plugin.InitVarManager(true, false);
            plugin.SetAccessLevel(1);
            // Clearing the project path keeps the empty-path check in the unsaved-close test valid
            // for the next test.
            Config.ConfigStore.File2CWPath = "";
            File.Delete(project);
        }

        private static IWorkBench WorkBench
        {
            get { return StartedProgram.Host.GUIEngine.WorkBench; }
        }

        private static AccessLevelDocument Page
        {
            get
            {
                // Search returns null when the page is not open, so Page doubles as the test for
                // "is the page still open".
                object item = WorkBench.DocumentContainer.Search(StartedProgram.MPXPro + ".AccessLevel");
                return item == null ? null : (AccessLevelDocument)((GUIEngine.WorkBench.DocumentContainer.IDocumentItem)item).Document;
            }
        }

        /// <summary>A click on the item of the plug-in's group bar with that tag.</summary>
        private static void GroupBarItem(int tag)
        {
            object groupBar = WorkBench.ControlContainer.Search(StartedProgram.MPXPro + ".GroupBar1");
            // The group bar's ToolBox is exposed through a property named Control, which is read
            // by reflection.
            ToolBox bar = (ToolBox)groupBar.GetType().GetProperty("Control").GetValue(groupBar, null);
            // Each item's Object holds its tag as a string, such as "3"; First throws if no item
            // has that tag.
            ToolBoxItem item = Enumerable.Range(0, bar[0].Items.Count).Select(i => bar[0][i]).First(i => (string)i.Object == tag.ToString());
            // The private ItemClick delegate is invoked directly, as a mouse click would invoke
            // it.
            Delegate click = (Delegate)typeof(ToolBox).GetField("ItemClick", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(bar);
            click.DynamicInvoke(item, EventArgs.Empty);
            // Lets the document that the click opens be created and shown before the caller uses
            // it.
            Application.DoEvents();
        }

        /// <summary>
        /// Runs the action; each window it opens is answered, inside that window's own loop, by the
        /// next answer. Windows beyond the answers are closed, their texts kept in unexpected.
        /// </summary>
        private void Answering(Action action, params Action<Form>[] answers)
        {
            // Answers are used in the order their windows appear.
            Queue<Action<Form>> left = new Queue<Action<Form>>(answers);
            // A form that is still open at the next idle is skipped, so it is not answered twice.
            HashSet<Form> seen = new HashSet<Form>();
            EventHandler idle = delegate
            {
                // The main form and hidden forms are never treated as prompts.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f != StartedProgram.Host.MainForm && f.Visible).ToList())
                {
                    if (!seen.Add(form))
                        continue;
                    if (left.Count > 0)
                        left.Dequeue()(form);
                    else
                    {
                        unexpected.Add(Said(form));
                        form.Close();
                    }
                }
            };
            Application.Idle += idle;
            try
            {
                action();
                Application.DoEvents();
            }
            finally
            {
                // Unsubscribing in finally stops this handler from answering windows in later
                // steps or tests, even when the action throws.
                Application.Idle -= idle;
            }
            // Fails the test when fewer windows appeared than answers were given.
            Assert.Empty(left);
        }

        /// <summary>A window's title and text (a message box draws its text: Mono keeps it in msgbox_text).</summary>
        private static string Said(Form form)
        {
            FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            // Without that field, the texts of all the window's controls are joined with spaces.
            return form.Text + ": " + (text != null ? (string)text.GetValue(form) : string.Join(" ", Descendants(form).Select(c => c.Text)));
        }

        private static Action<Form> Press(string button)
        {
            // The "&" mnemonic markers are removed, so "&Yes" matches "Yes"; First throws if no
            // button has that text.
            return form => Descendants(form).OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick();
        }

        private static IEnumerable<Control> Descendants(Control parent)
        {
            // Walks the control tree depth first, listing each parent before its children.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }

        private static T Field<T>(object o, string name)
        {
            // Looks only at non-public instance fields of the runtime type; a wrong name throws
            // instead of returning null.
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        private static ListViewItem Row(string list, string tag)
        {
            // Rows are matched by Tag, not by the text shown; the result is null when no row has
            // that tag.
            return Field<ListView>(Page, list).Items.Cast<ListViewItem>().FirstOrDefault(i => (string)i.Tag == tag);
        }

        /// <summary>New level on the page, the editor answered; then the answers to what follows.</summary>
        private void AddLevel(string name, string password, int level, params Action<Form>[] then)
        {
            // The editor is the first window Add opens, so its answer comes before the answers
            // passed in then.
            Action<Form> editor = f =>
            {
                Field<TextBox>(f, "txtName").Text = name;
                Field<TextBox>(f, "txtPassword").Text = password;
                Field<NumericUpDown>(f, "nudLevel").Value = level;
                Press("OK")(f);
            };
            Answering(() => Field<ToolStripButton>(Page, "btnAdd").PerformClick(), new[] { editor }.Concat(then).ToArray());
        }

        /// <summary>The level 001's InputPassword grants for that name and password, -1 when it refuses.</summary>
        private int Password(string user, string typed)
        {
            using (InputPassword form = new InputPassword())
            {
                // Uses the levels held at this moment, so levels added or removed in the test are
                // included.
                form.RightsList = plugin.VarManager.GetAccessLevels();
                Field<ComboBox>(form, "cbxUsername").Text = user;
                Field<TextBox>(form, "txtPassword").Text = typed;
                // Calls the key-up handler with Return, as pressing Enter in the password box
                // would; the handler sets DialogResult.
                typeof(InputPassword).GetMethod("txtPassword_KeyUp", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(form, new object[] { null, new KeyEventArgs(Keys.Return) });
                return form.DialogResult == DialogResult.OK ? form.AccessLevel : -1;
            }
        }

        /// <summary>The page's tab closed as its close button does; true when it closed.</summary>
        private bool CloseTab(params Action<Form>[] answers)
        {
            TabbedGroups tabs = (TabbedGroups)WorkBench.DocumentContainer.MDIManagerControl;
            bool closed = false;
            Answering(() => closed = tabs.ClosePage(tabs.SelectedPage), answers);
            return closed;
        }

        [Fact]
        public void LevelAddedWithAPasswordIsGrantedByThatPasswordOnly()
        {
            AddLevel("Installer", "4444", 4);

            Assert.Empty(unexpected);
            Assert.Equal("4", Row("lvwLevels", "Installer").SubItems[1].Text);
            // The level is granted by its password even though the password is not stored as
            // typed.
            Assert.NotEqual("4444", plugin.VarManager.GetAccessLevels()["Installer"].Password);
            Assert.Equal(4, Password("Installer", "4444"));
            // A password differing by a single character is refused.
            Assert.Equal(-1, Password("Installer", "4445"));
        }

        [Fact]
        public void VariableGivenAMorePrivilegedLevelIsFilteredOutForALowerOne()
        {
            // Picks a variable whose level is 3, the level that User has (see the assertion
            // below).
            string name = plugin.VarManager.GetFiltered().First(v => plugin.VarManager.GetVarData(v).AccessLevel == 3);
            Row("lvwVars", name).Selected = true;
            ToolStripDropDownButton assign = Field<ToolStripDropDownButton>(Page, "btnAssign");
            // The drop-down is opened and closed around the click, as a user would do it.
            assign.ShowDropDown();
            assign.DropDownItems.Cast<ToolStripItem>().Single(i => (string)i.Tag == "Service").PerformClick();
            assign.HideDropDown();
            Assert.Equal("Service", Row("lvwVars", name).SubItems[3].Text);

            // On Home the user takes the level User (fewer rights: no password asked), then opens the page again.
            Answering(() => GroupBarItem(1), Press("No"));
            TakeLevelOnHome("User");
            GroupBarItem(3);

            Assert.Empty(unexpected);
            Assert.Equal(3, plugin.VarManager.AccessLevel);
            // After the change the variable needs Service, which is beyond level 3, so its row is
            // gone while other rows remain.
            Assert.Null(Row("lvwVars", name));
            Assert.NotEmpty(Field<ListView>(Page, "lvwVars").Items);
            Assert.DoesNotContain(name, plugin.VarManager.GetFiltered());
        }

        /// <summary>The level chosen in Home's Current Access Level list, as its drop-down closes.</summary>
        private void TakeLevelOnHome(string level)
        {
            Control home = (Control)WorkBench.DocumentContainer.Search(StartedProgram.MPXPro + ".Home").Document;
            ComboBox levels = (ComboBox)home.Controls.Find("cbxAccessLevel", true)[0];
            levels.Text = level;
            // No answers are given because taking fewer rights asks for no password; any window
            // that does appear ends up in unexpected.
            Answering(() => home.GetType().GetMethod("cbxAccessLevel_DropDownClosed", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(home, new object[] { levels, EventArgs.Empty }));
        }

        [Fact]
        public void LevelIsRemovedOnceTheUserConfirms()
        {
            AddLevel("Installer", "4444", 4);
            Row("lvwLevels", "Installer").Selected = true;

            Answering(() => Field<ToolStripButton>(Page, "btnRemove").PerformClick(), Press("Yes"));

            Assert.Empty(unexpected);
            Assert.Null(Row("lvwLevels", "Installer"));
            // A level that has been removed grants nothing, even for its old password.
            Assert.Equal(-1, Password("Installer", "4444"));
        }

        [Fact]
        public void EmptyLevelNameIsRefused()
        {
            string refusal = null;
            int before = plugin.VarManager.GetAccessLevels().Count;

            // A name made only of spaces counts as empty; the refusal is read and then dismissed
            // with OK.
            AddLevel("  ", "4444", 4, f => { refusal = Said(f); Press("OK")(f); });

            Assert.Empty(unexpected);
            Assert.Equal("Access levels: The name of an access level cannot be empty.", refusal);
            Assert.Equal(before, plugin.VarManager.GetAccessLevels().Count);
            // A refused add leaves the page unmodified, so Dispose gets no save prompt.
            Assert.False(Page.Modified);
        }

        [Fact]
        public void LevelNumberInUseIsRefused()
        {
            string refusal = null;

            // Level 2 is already used in the sample files, so the editor's OK is refused.
            AddLevel("Installer", "4444", 2, f => { refusal = Said(f); Press("OK")(f); });

            Assert.Empty(unexpected);
            Assert.Equal("Access levels: An access level with this level already exists.", refusal);
            Assert.Null(Row("lvwLevels", "Installer"));
        }

        [Fact]
        public void ClosingWithChangesAndSavingKeepsThemInTheProject()
        {
            AddLevel("Installer", "4444", 4);

            // Yes answers the save prompt, and the save dialog that follows receives the temporary
            // project path.
            Assert.True(CloseTab(Press("Yes"), SaveAs(project)));

            Assert.Empty(unexpected);
            Assert.Null(Page);
            // The project is read back from disk, so this checks what was written rather than what
            // is held in memory.
            File2CD saved = new File2CD();
            Assert.True(saved.Load(project));
            Assert.Equal(4, saved.AccessLevels["Installer"].Level);
        }

        [Fact]
        public void ClosingWithChangesWithoutSavingDropsThemFromTheProject()
        {
            AddLevel("Installer", "4444", 4);

            Assert.True(CloseTab(Press("No")));

            Assert.Empty(unexpected);
            Assert.Null(Page);
            // Nothing was saved, so the project path keeps the empty value Dispose sets.
            Assert.Equal("", Config.ConfigStore.File2CWPath);
        }

        /// <summary>The save dialog answered with that file.</summary>
        private static Action<Form> SaveAs(string file)
        {
            return form =>
            {
                // The file name box is taken to be the visible combo box that accepts typing;
                // drop-down-list combo boxes are skipped.
                Descendants(form).OfType<ComboBox>().First(c => c.Visible && c.DropDownStyle != ComboBoxStyle.DropDownList).Text = file;
                Press("Save")(form);
            };
        }
    }
}
