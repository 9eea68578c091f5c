using System;

using ObjectStore.configuration;
using ObjectStore.dictionary;
using Starter;
using Xunit;

namespace Tests.Starter
{
    public class StartTests
    {
        private static string ProgramFolder
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        [Fact]
        public void TheKeyIsNotFoundAndTheStartIsRefusedWithItsMessage()
        {
            OTEnvironment.Set(OTEnvironment.APP_LANGUAGE, "en");
            LocalizedDictionary dictionary = StarterEnvironment.LoadDictionary(ProgramFolder);

            string message;
            Assert.False(HardwareKeyCheck.CheckKey(dictionary, out message));
            Assert.Equal("Hardware key not found. Insert the key and start the program again.", message);
        }
    }
}
