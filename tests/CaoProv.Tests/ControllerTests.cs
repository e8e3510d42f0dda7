/*
 * Tests the printer controller by calling it as its host would. It calls Connect with a TCP Conn
 * option plus extra keys, Execute with printer commands, AddVariable to read and write system
 * variables and layout fields, Disconnect, and the Add calls for other objects. The printer is the
 * BCPControl class shown, and its fixed statuses and refusals decide the expected values. xUnit
 * builds a new instance for each test, so each test gets its own temporary folder holding a
 * Shift-JIS layout file, deleted in Dispose, and its own list of fired messages. Expected
 * exception messages are the controller's Japanese texts, compared exactly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CaoProv.TEC.TPCL;
using ORiN2.ManagedCaoProvBase;
using TEC.BCP.Windows.Components;
using Xunit;

namespace CaoProv.Tests
{
    // Drives the controller as the middleware does, on the stand-in base and printer control.
    public class ControllerTests : IDisposable
    {
        private const string CONN = "Conn=tcp:127.0.0.1:9100";
        private const long STATUS_CODE = 0x800A044E;
        /// <summary>
        /// The message expected whenever an option or argument has a type the controller cannot
        /// use, such as Timeout=long or a string argument for Issue.
        /// </summary>
        private const string INVALID_TYPE = "認識できない型の引数を渡しました。";

        /// <summary>
        /// A new GUID per instance keeps parallel or repeated tests from sharing files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly string layout;
        private readonly List<CaoManagedProvMessage> messages = new List<CaoManagedProvMessage>();

        public ControllerTests()
        {
            Directory.CreateDirectory(folder);
            // Objects 1 to 3 are named Item, Price and Memo. The [Sample] section gives Item and
            // Price values: a doubled quote is expected to read back as one, so Price reads 1"2.
            // Memo has no sample and reads null.
            layout = WriteLayout("label.lfm", "[Object]", "1=Text,\"Item\",10,10", "2=Text,\"Price\",10,20", "3=Text,\"Memo\",10,30",
                "", "[Format]", "1=ignored", "[Sample]", "", "1=\"品名\"", "2=\"1\"\"2\"");
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private string WriteLayout(string name, params string[] lines)
        {
            string path = Path.Combine(folder, name);
            // The file is written in Shift-JIS, so the test that expects Item to read 品名 only
            // passes if the controller decodes that encoding.
            File.WriteAllLines(path, lines, Encoding.GetEncoding("shift_jis"));
            return path;
        }

        private CaoManagedProvController Connect(string options = "")
        {
            CaoManagedProvController controller = new CaoManagedProvController();
            // The handler is added before Connect because OpenPort raises the printer's first
            // status during Connect; PrinterStatusReachesHostAsMessage expects exactly that one
            // message.
            controller.MessageFired += messages.Add;
            // Each options argument starts with ", " so its keys join the comma-separated list
            // after Conn.
            controller.Connect("printer", CONN + options);
            return controller;
        }

        private static object Get(CaoManagedProvController controller, string name)
        {
            // Each read makes a new variable object through AddVariable, so the value comes from
            // the controller at that moment and nothing is cached here.
            return controller.AddVariable(name, "").Value;
        }

        private static void Put(CaoManagedProvController controller, string name, object value)
        {
            controller.AddVariable(name, "").Value = value;
        }

        [Fact]
        public void ConnectAppliesOptionsAndLoadsLayout()
        {
            CaoManagedProvController controller = Connect(", Timeout=500, IssueMode=2, LfmFilePath=" + layout + ", LoadPCIndex=1, SystemPath="
                + folder + ", UsePrinter=1, GraphicType=2, ControlCode=3");
            BCPControl bcp = controller.bcpControl;
            Assert.Equal("TCP://127.0.0.1:9100", bcp.PortSetting);
            Assert.Equal(new object[] { 500, folder, 1, 2, 3 }, new object[] { bcp.RecvTimeout, bcp.SystemPath, bcp.UsePrinter, bcp.GraphicType, bcp.ControlCode });
            Assert.Equal(2, controller.IssueMode);
            Assert.Equal(1, controller.LoadPCIndex);
            // Item reads its sample value, which shows the layout named by LfmFilePath was parsed
            // during Connect.
            Assert.Equal("品名", Get(controller, "Item"));
            // The layout is loaded on the printer too: it takes field values.
            Put(controller, "Memo", "x");
        }

        [Fact]
        public void ConnectDefaultsWithoutOptionalKeys()
        {
            CaoManagedProvController controller = Connect();
            Assert.Equal(1, controller.IssueMode);
            Assert.Null(controller.LoadPCIndex);
            Assert.Equal(Path.GetDirectoryName(typeof(CaoManagedProvController).Assembly.Location), controller.bcpControl.SystemPath);
            // Without a layout only the 17 system variables are listed: the 16 checked in
            // SystemVariablesRead plus @MAKER_NAME.
            Assert.Equal(17, ((string[])controller.get_VariableNames("")).Length);
        }

        [Fact]
        public void ConnectRefusesBadOptions()
        {
            CaoManagedProvController controller = new CaoManagedProvController();
            // The option string has no Conn key, and that case is expected to raise
            // ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => controller.Connect("", "Timeout=5"));
            // The parser accepts UDP, but the controller is expected to refuse it.
            Assert.Equal("認識できないタイプの指定です。", Assert.Throws<ArgumentException>(() => controller.Connect("", "Conn=udp:127.0.0.1:9100")).Message);
            Assert.Equal(INVALID_TYPE, Assert.Throws<ArgumentException>(() => controller.Connect("", CONN + ", Timeout=long")).Message);
            // IssueMode 2 is accepted in ConnectAppliesOptionsAndLoadsLayout, while 3 is out of
            // range.
            Assert.Throws<ArgumentOutOfRangeException>(() => controller.Connect("", CONN + ", IssueMode=3"));
            Assert.Equal("LfmFilePath は null、空、または空白文字列だけにすることはできません。",
                Assert.Throws<ArgumentException>(() => controller.Connect("", CONN + ", LfmFilePath=")).Message);
            Assert.Equal("指定されたパス「SystemPath」の一部が見つかりません。",
                Assert.Throws<DirectoryNotFoundException>(() => controller.Connect("", CONN + ", SystemPath=" + Path.Combine(folder, "none"))).Message);
        }

        [Fact]
        public void ConnectClosesPortWhenLayoutIsMissing()
        {
            CaoManagedProvController controller = new CaoManagedProvController();
            // Assert.Throws matches the exact type, so the controller throws System.Exception
            // itself, not a subclass.
            Exception e = Assert.Throws<Exception>(() => controller.Connect("", CONN + ", LfmFilePath=" + Path.Combine(folder, "none.lfm")));
            Assert.Equal("LoadLfmFile 関数は false を返しました。", e.Message);
            // The failed layout load must leave the port closed: GetStatus gives null and the
            // result code is the port-closed code.
            Assert.Null(controller.Execute("GetStatus", null));
            Assert.Equal(BCPControl.RESULT_PORT_CLOSED, controller.ResultCode);
        }

        [Fact]
        public void ExecuteIssueUpdatesStatusVariables()
        {
            CaoManagedProvController controller = Connect(", LfmFilePath=" + layout);
            // Issue takes adjust 8, the top of the 0 to 8 range BCPControl accepts, then a cut
            // count of 2. The reply status "0010000" has type 1, so its number "00" goes to
            // @STATUS_REQ_NO and @STATUS_AUTO_SEND_NO stays null.
            Assert.Equal(true, controller.Execute("Issue", new[] { 8, 2 }));
            Assert.Equal("0010000", Get(controller, "@PRINTER_STATUS"));
            Assert.Equal(1, Get(controller, "@STATUS_TYPE"));
            Assert.Equal("00", Get(controller, "@STATUS_REQ_NO"));
            Assert.Null(Get(controller, "@STATUS_AUTO_SEND_NO"));
            Assert.Equal(STATUS_CODE, Get(controller, "@RESULT_CODE"));

            // A refused issue clears the status variables and shows the printer's code.
            Assert.Equal(false, controller.Execute("Issue", 9));
            // Adjust 9 was refused, and the status variables are expected to be cleared rather
            // than keep the previous reply.
            Assert.Null(Get(controller, "@PRINTER_STATUS"));
            Assert.Null(Get(controller, "@STATUS_REQ_NO"));
            Assert.Equal(BCPControl.RESULT_REFUSED, Get(controller, "@RESULT_CODE"));
        }

        [Fact]
        public void ExecuteRunsEachCommand()
        {
            CaoManagedProvController controller = Connect();
            // Feed is expected to accept either no argument or one integer.
            Assert.Equal(true, controller.Execute("Feed", null));
            Assert.Equal(true, controller.Execute("Feed", 1));
            Assert.Equal(STATUS_CODE, controller.ResultCode);
            Assert.Equal("0010000", controller.Execute("GetStatus", null));
            Assert.Equal("BCPControl stand-in 1.0", controller.Execute("GetMessage", "101"));
            Assert.Equal("0", controller.Execute("GetMessage", "201"));
            Assert.Equal(true, controller.Execute("SendCommand", "LOAD,1"));
            Assert.Equal(false, controller.Execute("SendCommand", "PRINT"));
            // Reset takes seconds 1 and param 0. Reset 3 below is refused because BCPControl
            // accepts param only from 0 to 2.
            Assert.Equal(true, controller.Execute("Reset", new[] { 1, 0 }));
            Assert.Equal(false, controller.Execute("Reset", 3));
            Assert.Equal(true, controller.Execute("SetPCSave", 2));
            // SetPCSave's own result code 0 replaces the status code left by the calls before it.
            Assert.Equal(0L, controller.ResultCode);
            controller.Execute("GetStatus", null);
            // The GetStatus call just before leaves the status code, so this check shows SetPCSave
            // with null resets the code to 0.
            Assert.Equal(true, controller.Execute("SetPCSave", null));
            Assert.Equal(0L, controller.ResultCode);
        }

        [Fact]
        public void ExecuteRefusesWrongArgumentTypes()
        {
            CaoManagedProvController controller = Connect();
            Assert.Throws<ArgumentNullException>(() => controller.Execute("Issue", null));
            // Issue with an empty array is expected to fail with ArgumentException, not
            // ArgumentNullException.
            Assert.Throws<ArgumentException>(() => controller.Execute("Issue", new int[0]));
            foreach (var call in new[] { Tuple.Create("Issue", (object)"1"), Tuple.Create("Reset", (object)"1"), Tuple.Create("Feed", (object)"1"),
                Tuple.Create("SetPCSave", (object)1.5), Tuple.Create("GetMessage", (object)101), Tuple.Create("SendCommand", (object)5) })
            {
                Assert.Equal(INVALID_TYPE, Assert.Throws<ArgumentException>(() => controller.Execute(call.Item1, call.Item2)).Message);
            }
            Assert.Throws<ArgumentException>(() => controller.Execute("SendCommand", " "));
            // DBNull is expected to count as a missing argument.
            Assert.Throws<ArgumentNullException>(() => controller.Execute("GetMessage", DBNull.Value));
        }

        [Fact]
        public void SystemVariablesRead()
        {
            CaoManagedProvController controller = Connect(", Timeout=500, LfmFilePath=" + layout + ", LoadPCIndex=1, SystemPath=" + folder
                + ", UsePrinter=1, GraphicType=2, ControlCode=3");
            Dictionary<string, object> expected = new Dictionary<string, object>
            {
                { "@VERSION", typeof(CaoManagedProvController).Assembly.GetName().Version.ToString() },
                { "@PORT_SETTING", "TCP://127.0.0.1:9100" }, { "@RECV_TIMEOUT", 500 }, { "@ISSUE_MODE", 1 }, { "@LFM_FILE_PATH", layout },
                { "@LOAD_PC_INDEX", 1 }, { "@SYSTEM_PATH", folder }, { "@USE_PRINTER", 1 }, { "@GRAPHIC_TYPE", 2 }, { "@CONTROL_CODE", 3 },
                { "@PRINTER_STATUS", "0020000" }, { "@STATUS_AUTO_SEND_NO", "00" }, { "@STATUS_REQ_NO", null }, { "@STATUS_TYPE", 2 },
                { "@STATUS_ISSUE_EXPECTED_COUNT", 0 }, { "@RESULT_CODE", 0L },
            };
            foreach (KeyValuePair<string, object> pair in expected)
            {
                // Names are looked up in lower case, so system variable names must match without
                // regard to case.
                Assert.Equal(pair.Value, Get(controller, pair.Key.ToLower()));
            }
            Assert.IsType<string>(Get(controller, "@MAKER_NAME"));
            // An unknown @ name must fail when the variable is added, before any read.
            Assert.Throws<NotImplementedException>(() => controller.AddVariable("@UNKNOWN", ""));
        }

        [Fact]
        public void SystemVariablesWrite()
        {
            CaoManagedProvController controller = Connect();
            // The string "700" is expected to be stored as the integer 700.
            Put(controller, "@RECV_TIMEOUT", "700");
            Put(controller, "@LOAD_PC_INDEX", 2);
            Put(controller, "@GRAPHIC_TYPE", 1);
            Assert.Equal(new object[] { 700, 2, 1 }, new[] { "@RECV_TIMEOUT", "@LOAD_PC_INDEX", "@GRAPHIC_TYPE" }.Select(n => Get(controller, n)));

            // Without a layout, a new control code reopens the port, and the printer reports again.
            Put(controller, "@CONTROL_CODE", 4);
            Assert.Equal(4, Get(controller, "@CONTROL_CODE"));
            // Two messages are expected: one status from Connect and one from reopening the port.
            Assert.Equal(2, messages.Count);

            string other = WriteLayout("other.lfm", "[Object]", "7=Text,\"Code\",0,0", "[Sample]", "7=\"A1\"");
            Put(controller, "@LFM_FILE_PATH", other);
            Assert.Equal(other, Get(controller, "@LFM_FILE_PATH"));
            // Setting @LFM_FILE_PATH loads the new layout at once, so its field Code reads its
            // sample A1.
            Assert.Equal("A1", Get(controller, "Code"));
            Put(controller, "@CONTROL_CODE", 5);
            // With a layout loaded, changing the control code must not reopen the port, so the
            // count stays 2.
            Assert.Equal(2, messages.Count);

            foreach (string name in new[] { "@RECV_TIMEOUT", "@LOAD_PC_INDEX", "@GRAPHIC_TYPE", "@CONTROL_CODE" })
            {
                Assert.Throws<ArgumentException>(() => Put(controller, name, "ten"));
            }
            Assert.Throws<ArgumentException>(() => Put(controller, "@LFM_FILE_PATH", " "));
            // @ISSUE_MODE is expected to be read-only after Connect.
            Assert.Throws<NotImplementedException>(() => Put(controller, "@ISSUE_MODE", 2));
        }

        [Fact]
        public void LayoutFieldsReadAndWrite()
        {
            CaoManagedProvController controller = Connect(", LfmFilePath=" + layout);
            Assert.Equal("1\"2", Get(controller, "Price"));
            Assert.Null(Get(controller, "Memo"));
            Put(controller, "Memo", 42);
            // The integer 42 is expected to be stored and read back as the string "42".
            Assert.Equal("42", Get(controller, "Memo"));
            // Writing null to a field is expected to raise NotImplementedException.
            Assert.Throws<NotImplementedException>(() => Put(controller, "Memo", null));
        }

        [Fact]
        public void LayoutFieldWriteFailsWithoutLayout()
        {
            CaoManagedProvController controller = Connect();
            Assert.Null(Get(controller, "Item"));
            // BCPControl.SetObjectDataEx refuses until a layout is loaded, and that refusal is
            // expected to surface as a plain Exception naming the call.
            Assert.Equal("SetObjectDataEx 関数は false を返しました。", Assert.Throws<Exception>(() => Put(controller, "Item", "a")).Message);
        }

        [Fact]
        public void VariableNamesListSystemVariablesThenFields()
        {
            string[] names = (string[])Connect(", LfmFilePath=" + layout).get_VariableNames("");
            Assert.Equal(new[] { "@MAKER_NAME", "@VERSION" }, names.Take(2));
            // Index 16 is the 17th name, so @RESULT_CODE is the last system variable, followed by
            // the fields in file order.
            Assert.Equal(new[] { "@RESULT_CODE", "Item", "Price", "Memo" }, names.Skip(16));
        }

        [Fact]
        public void PrinterStatusReachesHostAsMessage()
        {
            CaoManagedProvController controller = Connect();
            CaoManagedProvMessage message = Assert.Single(messages);
            Assert.Equal(1, message.Type);
            Assert.Equal(STATUS_CODE, message.Number);
            Assert.Equal("0020000", message.Text);
            // Address is the host from Conn, without the port.
            Assert.Equal("127.0.0.1", message.Address);
            Assert.Equal(2, controller.StatusType);
            Assert.Equal("00", controller.StatusAutoSendNo);
        }

        [Fact]
        public void DisconnectClosesPortAndReleasesControl()
        {
            CaoManagedProvController controller = Connect();
            BCPControl bcp = controller.bcpControl;
            controller.Disconnect();
            // Disconnect is expected to drop the reference to the control, while the reference
            // kept here shows the port was closed first.
            Assert.Null(controller.bcpControl);
            string status = null;
            long code = 0;
            Assert.False(bcp.GetStatus(ref status, ref code));
            Assert.Equal(BCPControl.RESULT_PORT_CLOSED, code);
            // A second Disconnect with no control left must not throw.
            controller.Disconnect();
        }

        [Fact]
        public void OtherObjectsRefuse()
        {
            CaoManagedProvController controller = Connect();
            Assert.Throws<NotSupportedException>(() => controller.AddRobot("robot", ""));
            Assert.Throws<NotImplementedException>(() => controller.AddTask("task", ""));
            Assert.Throws<NotImplementedException>(() => controller.AddFile("file", ""));
            Assert.Throws<NotImplementedException>(() => controller.AddExtension("extension", ""));
            // A command object is expected to be created, but executing it must raise
            // NotSupportedException.
            Assert.Throws<NotSupportedException>(() => controller.AddCommand("command", "").Execute(0));
        }
    }
}
