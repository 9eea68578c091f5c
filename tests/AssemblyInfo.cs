using Xunit;

// The tests share static state of the program (the culture, the environment, the event subscriptions, the forms'
// UI thread): they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
