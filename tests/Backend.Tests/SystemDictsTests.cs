using SystemDicts;
using Xunit;

namespace Backend.Tests
{
    public class SystemDictsTests
    {
        [Fact]
        public void CommandServicePortIsTheOneTheRouterListensOn()
        {
            Assert.Equal(8088, (int)Enum_ApServicePort.总店用户界面端口);
            Assert.Equal(8089, (int)Enum_ApServicePort.单店用户界面端口);
        }
    }
}
