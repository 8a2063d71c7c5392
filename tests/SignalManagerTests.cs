using Xunit;

namespace IXVOTIX.Tests
{
    public class SignalManagerTests
    {
        [Fact]
        public void Placeholder()
        {
            Assert.True(true);
        }
    }
}
