/*
 * Checks texts from AppResources: the weak-password message with its count, and the built-in text
 * of a property without a resource key.
 */
using Firebase.Auth.UI.Resources;
using Xunit;

namespace CrucibleTracker.Tests
{
    public class ResourcesTests
    {
        [Theory]
        [InlineData(1, "at least 1 character ")]
        [InlineData(3, "at least 3 characters")]
        [InlineData(6, "at least 6 characters")]
        public void WeakPasswordMessageComesFromResourcesWithTheCount(int count, string expected)
        {
            Assert.Contains(expected, new AppResources().FuiErrorWeakPasswordWithCount(count));
        }

        [Fact]
        public void PropertyWithoutResourceKeyReturnsBuiltInText()
        {
            Assert.Equal("Sign in with Google", new AppResources().FuiSignInWithGoogle);
        }
    }
}
