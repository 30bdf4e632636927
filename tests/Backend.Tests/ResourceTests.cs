/*
 * Checks that embedded images and the icon load by bare file name, that an unknown name gives
 * null, and what the resource class yields.
 */
using Resource;
using Xunit;

namespace Backend.Tests
{
    public class ResourceTests
    {
        [Fact]
        public void ImagesAndTheIconLoadByTheirBareNames()
        {
            Assert.NotNull(ImageManager.LoadImage("Button01.png"));
            Assert.NotNull(ImageManager.LoadImage("QQ.png"));
            Assert.Null(ImageManager.LoadImage("NoSuchImage.png"));
            Assert.NotNull(ImageManager.LoadImageIcon("App.ico"));
        }

        [Fact]
        public void ResourcesFindTheirResourceSet()
        {
            // With createIfNotExists true and tryParents false, the set must be found for the
            // invariant culture itself.
            Assert.NotNull(Resource.Properties.Resources.ResourceManager.GetResourceSet(System.Globalization.CultureInfo.InvariantCulture, true, false));
            Assert.Equal(string.Empty, Resource.Properties.Resources.BrandName);
        }
    }
}
