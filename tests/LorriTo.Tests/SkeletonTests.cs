using Xunit;

namespace LorriTo.Tests
{
    public class SkeletonTests
    {
        [Fact]
        public void CredentialRoundTrip()
        {
            var c = new Credentials.Credential("user", "secret");
            Assert.NotEqual("secret", c.PW);
        }
    }
}
