using System.Collections;

using Executor;
using ObjectStore.events;
using ObjectStore.pluginbase;
using Xunit;

namespace Tests.Plugin
{
    public class ExecutorTests
    {
        private static Hashtable Inc()
        {
            Hashtable data = new Hashtable();
            data["ACTION"] = "INC";
            return data;
        }

        /// <summary>
        /// The executor with the business engine a manifest names: ObvaZoBE, TestEngine of this assembly.
        /// </summary>
        private static ExecutorEngine NewExecutor(out TestEngine engine, params string[] references)
        {
            ManifestFile manifest = new ManifestFile();
            foreach (string reference in references)
                manifest.References.Add(new ReferenceFile { Name = reference });
            manifest.Name = "ObvaZoBE";
            manifest.LogicalType = ETypeReference.BusinessEngine;
            manifest.CompleteName = typeof(TestEngine).FullName;
            manifest.NameFileAssembly = typeof(TestEngine).Assembly.Location;
            CollectionManifestFile manifests = new CollectionManifestFile();
            manifests.Add(manifest);
            ExecutorEngine executor = new ExecutorEngine(manifests, ETypeReference.BusinessEngine, false);
            executor.Initialize();
            engine = (TestEngine)executor.AvailableBusinessEngine.Find("ObvaZoBE").Instance;
            return executor;
        }

        [Fact]
        public void ExecutorRunsUndoesAndRedoesAnActionOfTheEngineAManifestNames()
        {
            TestEngine engine;
            ExecutorEngine executor = NewExecutor(out engine);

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

        [Fact]
        public void ManualTransactionCommitsAsOneActionAndRollsBack()
        {
            TestEngine engine;
            ExecutorEngine executor = NewExecutor(out engine);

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

        [Fact]
        public void AnActionThatCannotRunLeavesNoTransactionOpen()
        {
            TestEngine engine;
            ExecutorEngine executor = NewExecutor(out engine);
            Hashtable noAction = new Hashtable();
            noAction["ACTION"] = "";
            Assert.Equal(-2, executor.Execute("CTX", null, "ObvaZoBE", "NONE", noAction));
            Assert.False(executor.TrxStarted);
            executor.Execute("CTX", null, "ObvaZoBE", "INC", Inc());
            executor.Execute("CTX", null, "ObvaZoBE", "INC", Inc());
            executor.Undo("CTX", null, new Hashtable());
            Assert.Equal(1, engine.Value);

            // An engine whose reference is not there does not start.
            executor = NewExecutor(out engine, "Missing");
            Assert.Equal(-3, executor.Execute("CTX", null, "ObvaZoBE", "INC", Inc()));
            Assert.False(executor.TrxStarted);
        }

        [Fact]
        public void TranslateEventIntoActionEventRunsTheActionOnce()
        {
            TestEngine engine;
            ExecutorEngine executor = NewExecutor(out engine);
            // The first action starts the engine (Initialize(name)).
            executor.Execute("CTX", null, "ObvaZoBE", "INC", Inc());

            OTAppEventArgs args = new OTAppEventArgs("Test");
            args.EventData.Add("ACTION", "INC");
            args.EventData.Add("PLUGIN", "CTX");
            SubscriptionManager.Instance.RaiseEvent("TranslateEventIntoActionEvent", args);
            Assert.Equal(2, engine.Value);
        }
    }
}
