using System.Collections;

using Executor;
using ObjectStore.events;
using Plugin;
using Xunit;

namespace Tests.Plugin
{
    [Collection("Plugin")]
    public class ExecutorTests
    {
        private static Hashtable Inc()
        {
            Hashtable data = new Hashtable();
            data["ACTION"] = "INC";
            return data;
        }

        private static TestEngine Engine(PluginManager manager)
        {
            return (TestEngine)((ExecutorEngine)manager.Executor).AvailableBusinessEngine.Find("ObvaZoBE").Instance;
        }

        [Fact]
        public void ExecutorRunsUndoesAndRedoesAnActionOfTheEngineAManifestNames()
        {
            using (ManifestFolder folder = new ManifestFolder())
            {
                PluginManager manager = new PluginManager(null);
                manager.LoadPlugins(folder.Path);
                IExecutor executor = manager.Executor;
                TestEngine engine = Engine(manager);

                Assert.Equal(Executor.Constants.EXECUTOR_OK, executor.Execute("CTX", null, "ObvaZoBE", "INC", Inc()));
                Assert.Equal(1, engine.Value);
                Assert.Equal("ObvaZoBE", engine.Manifest.Name);
                Assert.True(executor.CanUndo("CTX", null));
                Assert.Equal(new[] { "Add one" }, executor.GetUndoRedoStackActionsDescriptions("CTX", "ObvaZoBE", null));

                Assert.Equal(Executor.Constants.EXECUTOR_OK, executor.Undo("CTX", null, new Hashtable()));
                Assert.Equal(0, engine.Value);
                Assert.False(executor.CanUndo("CTX", null));
                Assert.True(executor.CanRedo("CTX", null));

                Assert.Equal(Executor.Constants.EXECUTOR_OK, executor.Redo("CTX", null, new Hashtable()));
                Assert.Equal(1, engine.Value);
                Assert.Equal(Executor.Constants.EXECUTOR_UNKNOWN, executor.Redo("CTX", null, new Hashtable()));
            }
        }

        [Fact]
        public void ManualTransactionCommitsAsOneActionAndRollsBack()
        {
            using (ManifestFolder folder = new ManifestFolder())
            {
                PluginManager manager = new PluginManager(null);
                manager.LoadPlugins(folder.Path);
                IExecutor executor = manager.Executor;
                TestEngine engine = Engine(manager);

                Assert.True(executor.StartManualTransaction());
                Assert.False(executor.StartManualTransaction());
                executor.Execute("CTX", null, "ObvaZoBE", "INC", Inc());
                executor.Execute("CTX", null, "ObvaZoBE", "INC", Inc());
                Assert.True(executor.CommitManualTransaction());
                Assert.False(executor.TrxStarted);
                Assert.Equal(2, engine.Value);

                // Both steps of the transaction are one user action.
                executor.Undo("CTX", null, new Hashtable());
                Assert.Equal(0, engine.Value);
                Assert.False(executor.CanUndo("CTX", null));

                Assert.True(executor.StartManualTransaction());
                executor.Execute("CTX", null, "ObvaZoBE", "INC", Inc());
                Assert.Equal(1, engine.Value);
                Assert.True(executor.RollbackCurrentTransaction());
                Assert.False(executor.TrxStarted);
                Assert.Equal(0, engine.Value);
                Assert.False(executor.CommitManualTransaction());
            }
        }

        [Fact]
        public void TranslateEventIntoActionEventRunsTheActionOnce()
        {
            using (ManifestFolder folder = new ManifestFolder())
            {
                PluginManager manager = new PluginManager(null);
                manager.LoadPlugins(folder.Path);
                TestEngine engine = Engine(manager);
                // The first action starts the engine (Initialize(name)).
                manager.Executor.Execute("CTX", null, "ObvaZoBE", "INC", Inc());

                OTAppEventArgs args = new OTAppEventArgs("Test");
                args.EventData.Add("ACTION", "INC");
                args.EventData.Add("PLUGIN", "CTX");
                SubscriptionManager.Instance.RaiseEvent("TranslateEventIntoActionEvent", args);
                Assert.Equal(2, engine.Value);
            }
        }
    }
}
