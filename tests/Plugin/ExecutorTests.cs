/*
 * Each test builds a fresh ExecutorEngine from an in-memory manifest collection in which ObvaZoBE
 * names TestEngine of this assembly. It drives INC actions through Execute, Undo, Redo and the
 * manual transaction calls, and checks the engine's Value after each step. The tests expect every
 * INC to add one to Value and every undone INC to take it away. State shared across tests lives in
 * statics: TestEngine.Made, the SubscriptionManager.Instance singleton and OTEnvironment settings,
 * so subscriptions and settings are removed or reset in finally blocks.
 */
using System.Collections;

using Executor;
using ObjectStore.configuration;
using ObjectStore.events;
using ObjectStore.pluginbase;
using ObjectStore.state;
using Xunit;

namespace Tests.Plugin
{
    public class ExecutorTests
    {
        /// <summary>
        /// A new Hashtable per call, so no two Execute calls share or alter the same action data.
        /// </summary>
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
            // Passes documentBased false, which gives one undo stack rather than one per document.
            return NewExecutor(out engine, false, references);
        }

        /// <summary>
        /// A reference named "Ref..." has its own manifest, of the same engine type.
        /// </summary>
        private static ExecutorEngine NewExecutor(out TestEngine engine, bool documentBased, params string[] references)
        {
            // Only references starting with "Ref" get a manifest of their own. Any other name,
            // such as "Missing", stays an unresolved reference, which the test expects to make
            // Execute return -3.
            CollectionManifestFile manifests = new CollectionManifestFile();
            ManifestFile manifest = new ManifestFile();
            foreach (string reference in references)
            {
                manifest.References.Add(new ReferenceFile { Name = reference });
                if (reference.StartsWith("Ref"))
                    manifests.Add(new ManifestFile { Name = reference, LogicalType = ETypeReference.BusinessEngine, CompleteName = typeof(TestEngine).FullName, NameFileAssembly = typeof(TestEngine).Assembly.Location });
            }
            manifest.Name = "ObvaZoBE";
            manifest.LogicalType = ETypeReference.BusinessEngine;
            manifest.CompleteName = typeof(TestEngine).FullName;
            manifest.NameFileAssembly = typeof(TestEngine).Assembly.Location;
            manifests.Add(manifest);
            ExecutorEngine executor = new ExecutorEngine(manifests, ETypeReference.BusinessEngine, documentBased);
            // Initialize runs before the lookup, because the engine instance is read back from
            // AvailableBusinessEngine by its manifest name.
            executor.Initialize();
            engine = (TestEngine)executor.AvailableBusinessEngine.Find("ObvaZoBE").Instance;
            return executor;
        }

        /// <summary>
        /// The smallest document Execute accepts. Passing one instead of null sends the action to
        /// that document's stack when the executor is document based.
        /// </summary>
        private class Document : IManagedDocument
        {
            public int DocType { get { return 0; } }
            public string DocName { get { return "Doc"; } }
            public bool Modified { get; set; }
            public string FileName { get; set; }
            public GenericItemReference ItemReference { get; set; } = new GenericItemReference(1, 7, 0, null);
            public bool ApplicativeClose(bool onClose) { return true; }
            public bool IsOnClose { get { return false; } }
            public bool IsOnCancelClose { get { return false; } }
            public void ResetClosingStatus() { }
        }

        [Fact]
        public void ExecutorRunsUndoesAndRedoesAnActionOfTheEngineAManifestNames()
        {
            TestEngine engine;
            // Made is a static count shared with every other executor built in the run, so the
            // check compares against the value read just before.
            int made = TestEngine.Made;
            ExecutorEngine executor = NewExecutor(out engine);
            // Only the engine that the manifest names is made, though the assembly holds two.
            Assert.Equal(made + 1, TestEngine.Made);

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
            // With the single action already redone, nothing is left to redo, and the executor
            // answers EXECUTOR_UNKNOWN rather than OK.
            Assert.Equal(Executor.Constants.EXECUTOR_UNKNOWN, executor.Redo("CTX", null, new Hashtable()));

            // With a stack per document, the undo state raised after the action is the document's.
            executor = NewExecutor(out engine, true);
            bool canUndo = false;
            // Records the CANUNDO flag carried by the event raised after an undoable action runs.
            OTHandler undoState = delegate (OTAppEventArgs args) { canUndo = (bool)args.EventData["CANUNDO"]; };
            SubscriptionManager.Instance.AddDelegateSubscription("UNDOABLEACTIONEXECUTED", undoState);
            try
            {
                executor.Execute("CTX", new Document(), "ObvaZoBE", "INC", Inc());
            }
            finally
            {
                // Removed in finally so the singleton does not keep calling this handler from
                // later tests, even when Execute throws.
                SubscriptionManager.Instance.RemoveDelegateSubscription("UNDOABLEACTIONEXECUTED", new System.Collections.Generic.List<OTHandler> { undoState });
            }
            Assert.True(canUndo);
            // Empty because the action went onto the document's stack, not the shared one.
            Assert.Equal(string.Empty, executor.GetContextForNextActionToUndo());
        }

        [Fact]
        public void ManualTransactionCommitsAsOneActionAndRollsBack()
        {
            TestEngine engine;
            ExecutorEngine executor = NewExecutor(out engine);

            Assert.True(executor.StartManualTransaction());
            // A second start while a transaction is open is refused.
            Assert.False(executor.StartManualTransaction());
            executor.Execute("CTX", null, "ObvaZoBE", "INC", Inc());
            executor.Execute("CTX", null, "ObvaZoBE", "INC", Inc());
            Assert.True(executor.CommitManualTransaction());
            Assert.False(executor.TrxStarted);
            // Both INCs ran at once: 0 + 1 + 1 = 2, even though the undo history keeps them as a
            // single entry.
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
            // With no transaction open after the rollback, commit returns false.
            Assert.False(executor.CommitManualTransaction());

            // With a stack per document, the rollback undoes the document's steps.
            executor = NewExecutor(out engine, true);
            Assert.True(executor.StartManualTransaction());
            executor.Execute("CTX", new Document(), "ObvaZoBE", "INC", Inc());
            Assert.True(executor.RollbackCurrentTransaction());
            Assert.Equal(0, engine.Value);
        }

        [Fact]
        public void AnActionThatCannotRunLeavesNoTransactionOpen()
        {
            TestEngine engine;
            ExecutorEngine executor = NewExecutor(out engine);
            Hashtable noAction = new Hashtable();
            noAction["ACTION"] = "";
            // An action whose ACTION value is empty returns -2. The following TrxStarted check
            // shows that the failed call opened no transaction.
            Assert.Equal(-2, executor.Execute("CTX", null, "ObvaZoBE", "NONE", noAction));
            Assert.False(executor.TrxStarted);
            executor.Execute("CTX", null, "ObvaZoBE", "INC", Inc());
            executor.Execute("CTX", null, "ObvaZoBE", "INC", Inc());
            executor.Undo("CTX", null, new Hashtable());
            // Two INCs make 2; one Undo brings it back to 1, so each Execute outside a transaction
            // is its own undo step.
            Assert.Equal(1, engine.Value);

            // An engine whose reference is not there does not start.
            executor = NewExecutor(out engine, "Missing");
            // The engine's reference cannot be resolved, so the engine never starts and Execute
            // fails with -3.
            Assert.Equal(-3, executor.Execute("CTX", null, "ObvaZoBE", "INC", Inc()));
            Assert.False(executor.TrxStarted);

            // One whose reference is there starts it first, with its manifest.
            executor = NewExecutor(out engine, "RefBE");
            Assert.Equal(Executor.Constants.EXECUTOR_OK, executor.Execute("CTX", null, "ObvaZoBE", "INC", Inc()));
            // The referenced engine was started too, and it received its own manifest rather than
            // ObvaZoBE's.
            Assert.Equal("RefBE", ((TestEngine)executor.AvailableBusinessEngine.Find("RefBE").Instance).Manifest.Name);

            // With snapshots on (read when the engine starts) and no engine that counts them, actions still run.
            executor = NewExecutor(out engine);
            // Set after the executor is built but before the first Execute, which is when the
            // engine starts and reads it. The finally block restores "false" for the other tests.
            OTEnvironment.Set("EnableSnapshotManagement", "true");
            try
            {
                Assert.Equal(-2, executor.Execute("CTX", null, "ObvaZoBE", "NONE", noAction));
                Assert.True(executor.StartManualTransaction());
                executor.Execute("CTX", null, "ObvaZoBE", "INC", Inc());
                Assert.True(executor.CommitManualTransaction());
                Assert.Equal(Executor.Constants.EXECUTOR_OK, executor.Execute("CTX", null, "ObvaZoBE", "INC", Inc()));
                // One INC inside the committed transaction and one outside it give 2.
                Assert.Equal(2, engine.Value);
            }
            finally
            {
                OTEnvironment.Set("EnableSnapshotManagement", "false");
            }
        }

        [Fact]
        public void TranslateEventIntoActionEventRunsTheActionOnce()
        {
            TestEngine engine;
            ExecutorEngine executor = NewExecutor(out engine);
            // The first action starts the engine (Initialize(name)).
            executor.Execute("CTX", null, "ObvaZoBE", "INC", Inc());

            // The event names the action and the context under PLUGIN. Raising it through the
            // singleton reaches the executor's subscription.
            OTAppEventArgs args = new OTAppEventArgs("Test");
            args.EventData.Add("ACTION", "INC");
            args.EventData.Add("PLUGIN", "CTX");
            SubscriptionManager.Instance.RaiseEvent("TranslateEventIntoActionEvent", args);
            // Value goes from 1 to 2, so the translated event ran INC exactly once.
            Assert.Equal(2, engine.Value);
        }
    }
}
