using PixelEngine;
using Xunit;

namespace Ascent.Tests
{
    public class PixUtilTests
    {
        [Fact]
        public void ModIsNeverNegative()
        {
            Assert.Equal(12, PixUtil.Mod(-4, 16));
        }
    }
}
