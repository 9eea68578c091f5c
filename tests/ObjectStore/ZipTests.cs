/*
 * Tests the zip wrapper on a temp folder holding a text file and a binary file in a subfolder. The
 * archive is made without a password and with one, then checked, searched, extracted and compared
 * byte for byte. A second test checks that a wrong password fails both verification and
 * extraction, and that no file is written. The class shares the "CurrentDirectory" collection with
 * StateTests, so xUnit never runs them in parallel.
 */
using System;
using System.IO;
using ObvaZo.CommonLibraries.ZipLibraryWrapper;
using Xunit;

namespace Tests.ObjectStore
{
    /// <summary>
    /// ZipLibraryWrapper changes the process's current folder while it works.
    /// </summary>
    [Collection("CurrentDirectory")]
    public class ZipTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance per test and per theory case, so each gets its own folder.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public ZipTests()
        {
            Directory.CreateDirectory(Path.Combine(dir, "model", "sub"));
            File.WriteAllText(Path.Combine(dir, "model", "a.txt"), "alpha");
            // The bytes include 0 and 255 so the round trip must be exact.
            File.WriteAllBytes(Path.Combine(dir, "model", "sub", "b.bin"), new byte[] { 1, 2, 3, 0, 255 });
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Theory]
        [InlineData("")]
        [InlineData("s3cret")]
        public void FolderZipsAndUnzipsBack(string password)
        {
            string zip = Path.Combine(dir, "model.zip");
            string target = Path.Combine(dir, "out");
            ZipLibraryWrapper wrapper = new ZipLibraryWrapper();
            // The current folder is saved before Zip and compared after it; the wrapper must
            // restore it.
            string cwd = Environment.CurrentDirectory;

            Assert.True(wrapper.Zip(zip, Path.Combine(dir, "model"), "", password));
            Assert.Equal(cwd, Environment.CurrentDirectory);
            Assert.True(wrapper.verifyFile(zip, password));
            if (password == "")
                Assert.Contains("model/sub/b.bin", wrapper.Search(zip, "B.BIN").ToArray());

            // Extraction recreates the "model" folder under the target folder.
            wrapper.UnZip(zip, target, password);
            Assert.Equal("alpha", File.ReadAllText(Path.Combine(target, "model", "a.txt")));
            Assert.Equal(new byte[] { 1, 2, 3, 0, 255 }, File.ReadAllBytes(Path.Combine(target, "model", "sub", "b.bin")));
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            string zip = Path.Combine(dir, "model.zip");
            string target = Path.Combine(dir, "out");
            ZipLibraryWrapper wrapper = new ZipLibraryWrapper();
            Assert.True(wrapper.Zip(zip, Path.Combine(dir, "model"), "", "right"));

            Assert.False(wrapper.verifyFile(zip, "wrong"));
            // The failure must name the password in its message, and nothing may be written to the
            // target.
            Exception e = Assert.ThrowsAny<Exception>(() => wrapper.UnZip(zip, target, "wrong"));
            Assert.Contains("password", e.Message);
            Assert.False(File.Exists(Path.Combine(target, "model", "a.txt")));
        }
    }
}
