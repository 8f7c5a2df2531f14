using Xunit;

namespace BELDEVIA.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void GallaDorExceptionCarriesItsCode()
        {
            var ex = new GallaDor.Flash.Common.JYDriverException(-5);
            Assert.Equal(-5, ex.ErrorCode);
        }
    }
}
