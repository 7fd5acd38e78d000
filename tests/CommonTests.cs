using System.IO;
using Xunit;
using PelmeDor.Mobile.Common;

namespace WasteAnalyser.Tests
{
    public class CommonTests
    {
        [Fact]
        public void Probe()
        {
            Assert.Equal(3, ParseHelper.TryParseInt32("3"));
        }
    }
}
