using Xunit;
namespace EvneNo.Deployment.Tests
{
    public class Smoke
    {
        [Fact]
        public void Runs() { Assert.NotNull(IPRange.Parse("10.0.0.1")); }
    }
}
