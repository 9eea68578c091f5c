/*
 * Lets the user pick a layout archive, a file with the extension below in the base "Layouts"
 * directory, and either export the current workbench layout into it or import it over the
 * workbench's docking files. The constructor fixes the directory, extension and mode; Load then
 * fills the list and proposes a file name, and the accept button and a double-click both lead to
 * openSaveButton_Click. Export has each workbench container save its layout and then zips the
 * "Docking" directory into the chosen archive. Import unzips the archive into a temporary
 * directory, replaces the docking files and re-shows the foreground context; both paths lock the
 * workbench and switch the context's state off while working, and use flags so that a failure
 * switches it back on and unlocks.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using GUIEngine;

using ObvaZo.CommonLibraries.ZipLibraryWrapper;
using ObjectStore.dictionary;
using ObjectStore;

namespace Starter.Helpers
{
    public partial class LayoutEditorForm : Form
    {
        string directory = "";
        /// <summary>
        /// The list filling compares extensions with a plain, case-sensitive string equality, so a
        /// file ending in ".OLB" is not listed.
        /// </summary>
        string extension = "";
        /// <summary>
        /// Filled by translateComponents and shown as the overwrite question when the export target
        /// already exists.
        /// </summary>
        string errorMessage = "";
        /// <summary>
        /// Chooses the title, the accept button text, the proposed file name and which branch the
        /// accept button runs.
        /// </summary>
        private bool isExporting;
        /// <summary>
        /// DoExport skips the whole workbench save sequence when this is null and only writes the
        /// archive.
        /// </summary>
        private IGUIEngine guiEngine;
        public LayoutEditorForm( bool isExporting, IGUIEngine guiEngine, LocalizedDictionary dic )
        {
            this.isExporting = isExporting;
            this.guiEngine = guiEngine;
            this.directory = ObjectStore.Core.DirectoryManager.Combine(ObjectStore.Core.DirectoryContext.Base, "Layouts");
            this.extension = ".olb";
            // InitializeComponent has to run before translateComponents, because the translation
            // writes into the Text of controls created there.
            InitializeComponent();
            translateComponents(dic);
        }

        private void translateComponents(LocalizedDictionary dic)
        {
            // The title and the accept button text come from different dictionary keys in each
            // mode; the other texts are the same in both.
            this.Text = ( this.isExporting ? dic.GetCompleteItem("%LAYOUTPANEL.TITLE_EXPORT%") : dic.GetCompleteItem("%LAYOUTPANEL.TILE_IMPORT%" ));
            this.openSaveButton.Text = ( this.isExporting ? dic.GetCompleteItem("%LAYOUTPANEL.BUTTON_SAVE%") : dic.GetCompleteItem("%LAYOUTPANEL.BUTTON_IMPORT%") );
            this.cancelButton.Text = dic.GetCompleteItem("%LAYOUTPANEL.BUTTON_CANCEL%");
            this.fileNamelbl.Text = dic.GetCompleteItem("%LAYOUTPANEL.LBL_FILENAME%");
            this.listlbl.Text = dic.GetCompleteItem("%LAYOUTPANEL.LBL_LAYOUTLIST%");
            this.openButton.Text = dic.GetCompleteItem("%LAYOUTPANEL.BUTTON_OPEN%");
            this.errorMessage = dic.GetCompleteItem("%LAYOUTPANEL.ERROR_MESSAGE%");
        }

        private void LayoutEditorForm_Load(object sender, EventArgs e)
        {            
            // Only files directly in the Layouts directory are listed, by name without extension.
            string[] files = System.IO.Directory.GetFiles(directory);
            foreach (string file in files)
            {
                string currentExt = System.IO.Path.GetExtension(file);
                if (currentExt == extension)
                {
                    string fileName = System.IO.Path.GetFileNameWithoutExtension(file);
                    this.listBoxLayouts.Items.Add(fileName);
                }
            }

            if (isExporting)
            {
                // Proposes the first free name. If new_layout.olb and new_layout_1.olb exist, the
                // loop sets _1, then _2, and stops because new_layout_2.olb is free. The loop
                // condition stops at a count of 40, so new_layout_39.olb is proposed even when it
                // already exists.
                string fileName = "new_layout" + extension;
                string fullFile = System.IO.Path.Combine( directory, fileName);
                //this checks to see if the layout is already in the system
                for( int layoutCount = 1; System.IO.File.Exists(fullFile) && layoutCount < 40; layoutCount++)
                {
                    fileName = "new_layout_" + layoutCount + extension;
                    fullFile = System.IO.Path.Combine(directory, fileName);
                }
                this.textBoxEditLayout.Text = fileName;
            }
            else
            {
                // Import starts with no name, so nothing is imported until a layout is chosen or
                // typed.
                this.textBoxEditLayout.Text = "";
            }
        }

        private void listBoxLayouts_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.listBoxLayouts.SelectedItem != null)
            {

                string layoutFile = this.listBoxLayouts.SelectedItem.ToString();
                // List items carry no extension, so it is appended after combining with the
                // directory.
                string filePath = System.IO.Path.Combine(directory, layoutFile) + extension;


                // The chosen file has vanished since the list was filled, so the list is rebuilt
                // from the directory.
                if (!System.IO.File.Exists( filePath ))
                {
                    //just incase the file don't exists it will reload the selection box
                    this.listBoxLayouts.Items.Clear();
                    string[] files = System.IO.Directory.GetFiles(directory);
                    foreach (string file in files)
                    {
                        string currentExt = System.IO.Path.GetExtension(file);
                        if (currentExt == extension)
                        {
                            string fileName = System.IO.Path.GetFileNameWithoutExtension(file);
                            this.listBoxLayouts.Items.Add(fileName);
                        }
                    }

                    // The text is kept only if it exactly matches a listed name; a typed
                    // "name.olb" does not match the listed "name" and is cleared.
                    if (!this.listBoxLayouts.Items.Contains(this.textBoxEditLayout.Text))
                    {
                        this.textBoxEditLayout.Text = "";
                    }
                }
                else
                {
                    // The name is copied without extension; GetCorrectName adds ".olb" before use.
                    this.textBoxEditLayout.Text = this.listBoxLayouts.SelectedItem.ToString();
                }
            }
        }

        private void listBoxLayouts_DoubleClick(object sender, EventArgs e)
        {
            // A double-click does the same as the accept button; the handler ignores its
            // arguments, so null is passed.
            openSaveButton_Click(this, null);
        }


        private void openSaveButton_Click(object sender, EventArgs e)
        {
            // Stays disabled while the work runs; the timer handler assigns Enabled again on every
            // tick.
            this.openSaveButton.Enabled = false;
            if (!isExporting)
            {
                DoImport();
            }
            else
            {
                // Export refreshes the list before checking the name.
                this.listBoxLayouts.Items.Clear();
                string[] files1 = System.IO.Directory.GetFiles(directory);
                foreach (string file in files1)
                {
                    string currentExt = System.IO.Path.GetExtension(file);
                    if (currentExt == extension)
                    {
                        string fileName = System.IO.Path.GetFileNameWithoutExtension(file);
                        this.listBoxLayouts.Items.Add(fileName);
                    }
                }

                if (string.IsNullOrEmpty(this.textBoxEditLayout.Text))
                {
                    return;
                }

                // Normalizes the typed name, for example "mine" becomes "mine.olb" and "mine.zip"
                // becomes "mine.olb".
                string name = GetCorrectName(this.textBoxEditLayout.Text);

                string layoutFileDir = ObjectStore.Core.DirectoryManager.Combine(ObjectStore.Core.DirectoryContext.Base ,"Layouts");
                // Looks for an existing file whose name matches exactly, to decide whether the
                // export would overwrite it.
                string[] files = System.IO.Directory.GetFiles(layoutFileDir);
                bool exists = false;
                string fileString = "";
                foreach (string file in files)
                {
                    string fileName = System.IO.Path.GetFileName(file);
                    if (name == fileName)
                    {
                        fileString = file;
                        exists = true;
                        break;
                    }
                }

                if (exists)
                {
                    DialogResult warnResult = MessageBox.Show(errorMessage, "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    // "No" abandons the export and leaves the existing file untouched; "Yes"
                    // removes it first.
                    if (warnResult == DialogResult.No)
                    {
                        return;
                    }
                    else
                    {
                        try
                        {
                            // The read-only flag is cleared first, because File.Delete refuses
                            // read-only files.
                            FileSystemPermissions.MakeFileWritable_ByRemovingReadOnlyFlag(fileString);
                            System.IO.File.Delete(fileString);
                        }
                        catch (IOException error)
                        {
                            MessageBox.Show(error.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                }

                // DoExport closes the form in its own finally block.
                DoExport();
            }
            
            this.openSaveButton.Enabled = true;
        }


        /// <summary>
        /// Runs on every tick of the timer, which is enabled at design time, for as long as the
        /// form is open.
        /// </summary>
        private void tickTimer_Tick(object sender, EventArgs e)
        {
            this.openSaveButton.Enabled = !string.IsNullOrEmpty(this.textBoxEditLayout.Text);
            if( !isExporting && string.IsNullOrEmpty( this.textBoxEditLayout.Text ) )
            {
                this.openSaveButton.Enabled = false;
            }
            this.openSaveButton.Enabled = true;
        }

        /// <summary>
        /// Returns a name that always ends in ".olb": "a" gives "a.olb", "a.olb" is returned
        /// unchanged, and "a.txt" gives "a.olb". The check is case-sensitive, so "a.OLB" gives
        /// "a.olb". Only the last branch drops any directory part of the name.
        /// </summary>
        private static string GetCorrectName(string name)
        {
            string ext = System.IO.Path.GetExtension(name);
            if (string.IsNullOrEmpty(ext))
            {
                return name + ".olb";
            }

            if( ext == ".olb" )
            {
                return name;
            }

            return (System.IO.Path.GetFileNameWithoutExtension(name) + ".olb");
        }

        /// <summary>
        /// Order of the save sequence: the documents of the foreground context save their layout,
        /// the context is switched off, the control and menu containers save theirs, then the
        /// context is switched on again and its documents reload their layout.
        /// </summary>
        private void DoExport()
        {
            try
            {
                if (this.guiEngine != null)
                {
                    string context = null;
                    bool stateOff = false;
                    try
                    {
                        this.guiEngine.WorkBench.LockFromUpdate(true);
                        context = this.guiEngine.WorkBench.ForegroundContext;
                        this.guiEngine.WorkBench.DocumentContainer.SaveLayout(context);
                        this.guiEngine.WorkBench.SetState(context, false);
                        // The flag records that the context is switched off, so the handler below
                        // only switches back on a context that was switched off.
                        stateOff = true;
                        this.guiEngine.WorkBench.ControlContainer.SaveLayout();
                        this.guiEngine.WorkBench.MenuContainer.SaveLayout();
                        this.guiEngine.WorkBench.SetState(context, true);
                        stateOff = false;
                        this.guiEngine.WorkBench.DocumentContainer.LoadLayout(context);
                        this.guiEngine.WorkBench.UnLockFromUpdate(true);
                    }
                    catch (Exception error)
                    {
                        // A failure here is shown after the workbench is restored, and no archive
                        // is written.
                        if (stateOff)
                        {
                            this.guiEngine.WorkBench.SetState(context, true);
                        }
                        this.guiEngine.WorkBench.UnLockFromUpdate(true);
                        MessageBox.Show(error.Message);
                        return;
                    }
                }

                string sourceFolder = ObjectStore.Core.DirectoryManager.Combine(ObjectStore.Core.DirectoryContext.Base, "Docking"); //docking file directory
                string destFolder = ObjectStore.Core.DirectoryManager.Combine(ObjectStore.Core.DirectoryContext.Base, "Layouts"); //layout file directory

                // The archive gets the normalized name from the text box and goes into the Layouts
                // directory.
                string exportFile = System.IO.Path.Combine(destFolder, GetCorrectName( this.textBoxEditLayout.Text ) );

                ObjectStore.ZipLibraryCreator.ZipLibraryElementCreator.CreateZipFromFolder(sourceFolder, sourceFolder, exportFile, null);

            }
            catch (Exception error)
            {
                // Shows failures outside the workbench block, such as archive creation.
                MessageBox.Show(error.Message);
            }
            finally
            {
                // Runs in every case, including the early return from the inner handler, so the
                // form always closes after an export attempt.
                this.Close();
            }
        }

        private void DoImport()
        {
            string sourceFolder = ObjectStore.Core.DirectoryManager.Combine(ObjectStore.Core.DirectoryContext.Base, "Layouts");
            string file = GetCorrectName(this.textBoxEditLayout.Text);
            string importFile = System.IO.Path.Combine(sourceFolder, file);
            // A name with no matching file returns silently and leaves the form open.
            if (!System.IO.File.Exists(importFile))
            {
                return;
            }

            string destFolder = ObjectStore.Core.DirectoryManager.Combine(ObjectStore.Core.DirectoryContext.Base, "Docking");

            // A random directory name under the temp path keeps this extraction apart from any
            // other.
            string tempFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
            string context = null;
            bool locked = false;
            bool stateOff = false;
            try
            {
                this.guiEngine.WorkBench.LockFromUpdate(true);
                // These flags record how far the setup got, so the handler undoes only the steps
                // that were taken.
                locked = true;
                context = this.guiEngine.WorkBench.ForegroundContext;
                this.guiEngine.WorkBench.SetState(context, false);
                stateOff = true;

                //extract
                System.IO.Directory.CreateDirectory(tempFolder);
                ZipLibraryWrapper ziper = new ZipLibraryWrapper();
                ziper.UnZip(importFile, tempFolder,false);
                ziper = null;

                //clear the docking folder
                string[] files = System.IO.Directory.GetFiles(destFolder);
                foreach (string fil in files)
                {
                    System.IO.File.Delete(fil);
                }

                foreach (string extracted in System.IO.Directory.GetFiles(tempFolder, "*", System.IO.SearchOption.AllDirectories))
                {
                    // Builds the path relative to the temp directory by cutting off its length
                    // plus one separator: "<temp>\sub\x.xml" becomes "sub\x.xml" under the Docking
                    // directory.
                    string target = System.IO.Path.Combine(destFolder, extracted.Substring(tempFolder.Length + 1));
                    // Creates any subdirectory the relative path needs before copying.
                    System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(target));
                    System.IO.File.Copy(extracted, target, true);
                }
                
                this.guiEngine.WorkBench.SetState(context, true);
                stateOff = false;

                // After the state is switched back on, the foreground context's documents are
                // shown from the new docking files.
                this.guiEngine.WorkBench.DocumentContainer.ShowEx(context, true);
                this.guiEngine.WorkBench.UnLockFromUpdate(true);
                locked = false;

                this.Close();
            }
            catch (Exception error)
            {
                if (stateOff)
                {
                    this.guiEngine.WorkBench.SetState(context, true);
                }
                if (locked)
                {
                    this.guiEngine.WorkBench.UnLockFromUpdate(true);
                }
                MessageBox.Show(error.Message);
            }
            finally
            {
                // The temp directory is removed whether or not the import worked; an IOException
                // here is ignored, so a failed cleanup never replaces the import's result.
                try
                {
                    if (System.IO.Directory.Exists(tempFolder))
                    {
                        System.IO.Directory.Delete(tempFolder, true);
                    }
                }
                catch (IOException)
                {
                }
                this.Close();
            }

        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void openButton_Click(object sender, EventArgs e)
        {
            // Builds the same Layouts path as the directory field and passes it to Process.Start.
            string layoutFileDir = ObjectStore.Core.DirectoryManager.Combine(ObjectStore.Core.DirectoryContext.Base, "Layouts");
            System.Diagnostics.Process.Start(layoutFileDir);
        }



    }
}
