using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;

// The tests share static state of the program (the culture, the environment, the event subscriptions, the forms'
// UI thread): they run one at a time, class by class in the order of their names, so that the started program
// (tests/Starter), which stays for the rest of the process, comes last.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("Tests.ByNameCollectionOrderer", "Tests")]

namespace Tests
{
    public class ByNameCollectionOrderer : ITestCollectionOrderer
    {
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
        {
            return testCollections.OrderBy(c => c.DisplayName, System.StringComparer.Ordinal);
        }
    }
}
