using System;
using System.IO;
using ObjectStore.configuration;
using Xunit;

namespace Tests.ObjectStore
{
    /// <summary>
    /// Tests that change the process's current folder run one at a time.
    /// </summary>
    [CollectionDefinition("CurrentDirectory", DisableParallelization = true)]
    public class CurrentDirectoryCollection { }

    /// <summary>
    /// This shares the collection with other tests that change the current folder, so none of them
    /// run in parallel.
    /// </summary>
    [Collection("CurrentDirectory")]
    public class ConfigTests
    {
        [Fact]
        public void ConfigLoaderReadsEachPropertyFromItsIniFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "conf"));
            // The unique names keep these files from clashing with any other ini file.
            string a = "a" + Guid.NewGuid().ToString("N"), b = "b" + Guid.NewGuid().ToString("N");
            // Only the first line of the file is the value; the second line is not returned.
            File.WriteAllText(Path.Combine(dir, "conf", a + ".ini"), "one\nignored");
            File.WriteAllText(Path.Combine(dir, "conf", b + ".ini"), "two");
            string saved = Environment.CurrentDirectory;
            // findMainProperty looks in "conf" under the current folder. The finally block
            // restores the folder before the temp folder is deleted.
            Environment.CurrentDirectory = dir;
            try
            {
                Assert.Equal("one", ConfigLoader.findMainProperty(a, "default"));
                Assert.Equal("two", ConfigLoader.findMainProperty(b, "default"));
                Assert.Equal("default", ConfigLoader.findMainProperty("missing" + a, "default"));
            }
            finally
            {
                Environment.CurrentDirectory = saved;
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void EnvironmentExpandsPlaceholdersOfOtherKeys()
        {
            string k = "k" + Guid.NewGuid().ToString("N");
            OTEnvironment.Set(k + "root", "C:\\app");
            OTEnvironment.Set(k + "path", "%" + k + "root%\\data");
            // Complete expands %key% placeholders. Get finds the key in any case, as the
            // upper-case lookup shows.
            OTEnvironment.Complete();
            Assert.Equal("C:\\app\\data", OTEnvironment.Get(k.ToUpperInvariant() + "PATH"));
            Assert.Equal("none", OTEnvironment.Get(k + "missing", "none"));
        }
    }
}
