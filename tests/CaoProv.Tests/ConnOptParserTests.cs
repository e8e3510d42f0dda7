using System.IO.Ports;
using ConnOptParser;
using Xunit;

namespace CaoProv.Tests
{
    public class ConnOptParserTests
    {
        [Fact]
        public void ParsesComOption()
        {
            ParamConnCom com = (ParamConnCom)ConnOptParser.ConnOptParser.GetConnectOption(new ORiN2.CAO.Provider.Utility.OptionStringParser("Conn=COM:3:57600:n:8:1"));
            Assert.Equal(3, com.PortNo);
            Assert.Equal(Parity.None, com.Parity);
        }
    }
}
