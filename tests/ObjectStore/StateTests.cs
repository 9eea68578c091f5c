/*
 * Checks two parts of the object store: user settings that are read from a file, written back and
 * read again, and the recording of changes to items so they can be undone and redone. Each test
 * starts with a fresh user folder that holds a settings file with UndoRedoEnabled true and Recent
 * 4, and Dispose deletes the whole folder afterwards. The change test binds an item to an
 * ObjectStateList. It then replays the recorded entries through RestoreState. The structure test
 * checks that a cloned StructureChangeList and a cloned ItemTableState keep their contents.
 */
using System;
using System.IO;
using ObjectStore.configuration;
using ObjectStore.Core;
using ObjectStore.state;
using Xunit;

namespace Tests.ObjectStore
{
    public class Payload : ICloneable
    {
        public string Name { get; set; }
        public object Clone() { return new Payload { Name = Name }; }
    }

    /// <summary>
    /// These tests share the user data folder and the user settings, so they run one at a time.
    /// </summary>
    [Collection("CurrentDirectory")]
    public class StateTests : IDisposable
    {
        private readonly string userDir;

        public StateTests()
        {
            OTEnvironment.APP_NAME = "ObjectStoreTests";
            // Combining with "." yields the user folder itself, which Dispose later deletes
            // recursively.
            userDir = DirectoryManager.Combine(DirectoryContext.UserDirectory, ".");
            // Both values parse under their expected types, bool true and int 4, which the tests
            // assert after loading.
            File.WriteAllText(Path.Combine(userDir, UserConfigurationManager.UserSettingsFileName),
                "<UserSettings><Setting name=\"UndoRedoEnabled\" value=\"True\" /><Setting name=\"Recent\" value=\"4\" /></UserSettings>");
        }

        public void Dispose()
        {
            // Deleting recursively also removes any settings file that Shutdown wrote, so no test
            // sees another's output.
            Directory.Delete(userDir, true);
        }

        [Fact]
        public void UserSettingsAreLoadedSavedAndLoadedBack()
        {
            string file = DirectoryManager.GetFullPath(DirectoryContext.UserDirectory, UserConfigurationManager.UserSettingsFileName);
            UserConfigurationManager.Initialize();
            Assert.True(UserConfigurationManager.Settings.Get<bool>("UndoRedoEnabled"));
            Assert.Equal(4, UserConfigurationManager.Settings.Get<int>("Recent"));
            // A key that is not in the file yields the type's default, 0 for int, and does not
            // throw.
            Assert.Equal(0, UserConfigurationManager.Settings.Get<int>("Missing"));

            // The file is deleted before Shutdown, so the file read back below can only be the one
            // that Shutdown writes.
            File.Delete(file);
            UserConfigurationManager.Shutdown();
            SettingsManager again = new SettingsManager();
            again.LoadFrom(file);
            Assert.True(again.Get<bool>("UndoRedoEnabled"));
            Assert.Equal(4, again.Get<int>("Recent"));

            // "x" cannot be converted to int, yet LoadFrom accepts the file: the failure shows up
            // only when Get<int> is called.
            File.WriteAllText(file, "<UserSettings><Setting name=\"Recent\" value=\"x\" /></UserSettings>");
            again.LoadFrom(file);
            Assert.ThrowsAny<Exception>(() => again.Get<int>("Recent"));
        }

        [Fact]
        public void ChangesOfItemsAreRecordedAndUndoneFromTheList()
        {
            UserConfigurationManager.Initialize();
            ObjectStateList changes = new ObjectStateList();
            // The item starts with Name "a". The 7 comes back as IndexID and the 3 as StructureID
            // in the recorded change.
            BaseItem<Payload, BaseState<Payload>> item = new BaseItem<Payload, BaseState<Payload>>(new Payload { Name = "a" }, 7, 3, changes);

            // Replacing the whole value records an Object change from "a" to "b". SetProperty then
            // records a Property change from "b" to "c".
            item.Value = new Payload { Name = "b" };
            item.SetProperty("Name", "c");

            Assert.Equal(2, changes.Count);
            ChangedStateDescriptor whole = changes.Get(0), property = changes.Get(1);
            Assert.Equal(ChangeType.Object, whole.ChangeType);
            Assert.Equal("a", ((Payload)whole.OldState.StateDescriptor).Name);
            Assert.Equal("b", ((Payload)whole.NewState.StateDescriptor).Name);
            Assert.Equal(3, whole.StructureID);
            Assert.Equal(7, whole.IndexID);
            Assert.Equal(ChangeType.Property, property.ChangeType);
            Assert.Equal("b", property.OldProperty);
            Assert.Equal("c", property.NewProperty);

            // With true, RestoreState undoes an entry: the property entry restores "b" and the
            // whole entry restores "a". With false it redoes, giving "b" again.
            item.RestoreState(true, property);
            Assert.Equal("b", item.Value.Name);
            item.RestoreState(true, whole);
            Assert.Equal("a", item.Value.Name);
            item.RestoreState(false, whole);
            Assert.Equal("b", item.Value.Name);

            // While state management is off, assigning the value records nothing, so the count
            // stays at 2. The flag is global, so the finally block turns it back on for other
            // tests.
            GlobalStateManagement.StateManagement = false;
            try
            {
                item.Value = new Payload { Name = "d" };
            }
            finally
            {
                GlobalStateManagement.StateManagement = true;
            }
            Assert.Equal(2, changes.Count);
        }

        [Fact]
        public void StructureChangesAreReadBackFromTheirList()
        {
            StructureChangeList list = new StructureChangeList();
            StructureChange added = new StructureChange();
            added.SetAdd();
            ObjectState state = new ObjectState(5, new Payload { Name = "row" }, 2);
            added.ItemState = state;
            // IndexID still reads back as 5 below, so setting the original state to 99 after it
            // was handed over does not reach the cloned list.
            state.IndexID = 99;
            list.Add(added);
            list.IndexID = 1;

            // The cloned list goes in as the new state, with no old state, and NewState gives back
            // a StructureChangeList.
            ChangedStateDescriptor csd = new ChangedStateDescriptor(2, list.TypeID, null, (IDescriptableState)list.Clone());
            StructureChangeList back = csd.NewState as StructureChangeList;
            Assert.Equal(1, back.Count);
            Assert.Equal(back.Get(0).ADD, back.Get(0).ActionType);
            Assert.Equal(5, back.Get(0).ItemState.IndexID);
            Assert.Equal("row", ((Payload)back.Get(0).ItemState.StateDescriptor).Name);

            // A table of the structure is copied with its structure.
            ItemTableState table = new ItemTableState(4);
            table.StructureID = 2;
            // The clone keeps StructureID 2.
            Assert.Equal(2, ((ItemTableState)table.Clone()).StructureID);
        }
    }
}
