/*
 * Checks ConnOptParser.GetConnectOption through both of its overloads by comparing the ToString
 * text of each result: one overload takes the option string with optional defaults, the other an
 * already parsed OptionStringParser. Cases cover Conn strings for COM, TCP and UDP, the separate
 * Server, Port, COM, UDP, MyIP and MyPort keys, defaults taken from a ParamConn of the same kind,
 * and ParamConnCom.ToString itself. Settings given twice, or no transport at all, must raise a
 * COMException with the expected HResult. Unreadable text must raise an ArgumentException.
 */
using System;
using System.IO.Ports;
using System.Runtime.InteropServices;
using ConnOptParser;
using ORiN2.CAO.Provider.Utility;
using Xunit;

namespace CaoProv.Tests
{
    public class ConnOptParserTests
    {
        /// <summary>
        /// defParam is passed through unchanged and is null unless a test supplies a default
        /// object.
        /// </summary>
        private static ParamConn Parse(string option, ParamConn defParam = null)
        {
            return ConnOptParser.ConnOptParser.GetConnectOption(option, defParam);
        }

        // The option strings of the class's remarks that its patterns accept, on loopback addresses,
        // then the other keys.
        [Theory]
        [InlineData("Conn=COM:3:57600:n:8:1", "Conn=COM:3:57600:N:8:1:0")]
        [InlineData("Conn=tcp:127.0.0.1:25000", "Conn=TCP:127.0.0.1:25000:255.255.255.255:30040")]
        [InlineData("Conn=udp:127.0.0.1:25000", "Conn=UDP:127.0.0.1:25000")]
        [InlineData("Conn=tcp:127.0.0.1:25000:127.0.0.2:4963", "Conn=TCP:127.0.0.1:25000:127.0.0.2:4963")]
        [InlineData("Conn=tcp:127.0.0.1:25000:127.0.0.2", "Conn=TCP:127.0.0.1:25000:127.0.0.2:30040")]
        [InlineData("Server=127.0.0.1, Port=25000", "Conn=ETH:127.0.0.1:25000:255.255.255.255:30040")]
        [InlineData("Server=127.0.0.1, Port=25000, UDP=true", "Conn=UDP:127.0.0.1:25000")]
        [InlineData("Port=3", "Conn=COM:3:9600:O:8:1:0")]
        [InlineData("COM=4:19200", "Conn=COM:4:19200:O:8:1:0")]
        [InlineData("Server=127.0.0.1, UDP=false, MyIP=127.0.0.2, MyPort=4963", "Conn=TCP:127.0.0.1:30040:127.0.0.2:4963")]
        public void StringOverloadParsesOptions(string option, string expected)
        {
            Assert.Equal(expected, Parse(option).ToString());
        }

        [Fact]
        public void ParserOverloadReadsEveryComField()
        {
            // The lower-case key and letters still parse, and the last field 2 comes back as
            // Handshake.RequestToSend, whose enum value is 2.
            ParamConnCom com = (ParamConnCom)ConnOptParser.ConnOptParser.GetConnectOption(new OptionStringParser("conn=com:3:57600:e:7:1.5:2"));
            Assert.Equal(ConnType.COM, com.Type);
            Assert.Equal(3, com.PortNo);
            Assert.Equal(57600, com.BaudRate);
            Assert.Equal(Parity.Even, com.Parity);
            Assert.Equal(7, com.DataBits);
            Assert.Equal(StopBits.OnePointFive, com.StopBits);
            Assert.Equal(Handshake.RequestToSend, com.Flow);
        }

        [Fact]
        public void DefaultsAreCopiedFromDefParamOfSameKind()
        {
            ParamConnCom defCom = new ParamConnCom { BaudRate = 19200, Parity = Parity.Even };
            Assert.Equal("Conn=COM:5:19200:E:8:1:0", Parse("COM=5", defCom).ToString());
            // The result has port 5 but defCom keeps 0, so the parser fills a new object and only
            // copies fields from the default.
            Assert.Equal(0, defCom.PortNo);

            ParamConnEth defEth = new ParamConnEth { DestPort = 25000 };
            // Only Server is given, so port 25000 comes from defEth.
            Assert.Equal("Conn=ETH:127.0.0.1:25000:255.255.255.255:30040", Parse("Server=127.0.0.1", defEth).ToString());
            // A default of the other kind is not used.
            Assert.Equal("Conn=COM:5:9600:O:8:1:0", Parse("COM=5", defEth).ToString());
        }

        // A COM result claims every Ethernet setting, so MyIP, MyPort or UDP on it count as given twice.
        [Theory]
        [InlineData("Conn=tcp:127.0.0.1, UDP=true", 0x80000906)]
        [InlineData("Server=127.0.0.1, COM=1", 0x80000906)]
        [InlineData("Conn=tcp:127.0.0.1:25000, Port=26000", 0x80000906)]
        [InlineData("COM=1, MyIP=127.0.0.2", 0x80000906)]
        [InlineData("COM=1, MyPort=4963", 0x80000906)]
        [InlineData("Conn=com:1, UDP=true", 0x80000906)]
        [InlineData("MyIP=127.0.0.2", 0x80000907)]
        [InlineData("", 0x80000907)]
        public void SettingsGivenTwiceOrNoTransportRaiseHResult(string option, uint hresult)
        {
            COMException e = Assert.Throws<COMException>(() => Parse(option));
            // HResult is an int, so the uint code is cast unchecked to compare the same bits.
            Assert.Equal(unchecked((int)hresult), e.HResult);
        }

        [Theory]
        [InlineData("Conn=com:1:9600:n:8:3")]
        [InlineData("Conn=srv:127.0.0.1:25000")]
        [InlineData("Conn=")]
        [InlineData("Server=127.0.0.1, MyIP=localhost")]
        [InlineData("Server=127.0.0.1, Port=high")]
        [InlineData("Server=127.0.0.1, UDP=yes")]
        public void InvalidTextRaisesArgumentException(string option)
        {
            // The cases are a stop-bit count of 3, an unknown transport, an empty Conn, a host
            // name where MyIP needs an address, a non-numeric Port, and a UDP value that is
            // neither true nor false.
            Assert.Throws<ArgumentException>(() => Parse(option));
        }

        [Fact]
        public void ToStringWritesComLettersAndFlowNumber()
        {
            ParamConnCom com = new ParamConnCom { PortNo = 1, Parity = Parity.Mark, StopBits = StopBits.Two, Flow = Handshake.XOnXOff };
            // Mark parity writes M, two stop bits write 2, and XOnXOff writes its Handshake value
            // 1; the next line shows the defaults.
            Assert.Equal("Conn=COM:1:9600:M:8:2:1", com.ToString());
            Assert.Equal("Conn=COM:1:9600:O:8:1:0", new ParamConnCom { PortNo = 1 }.ToString());
        }
    }
}
