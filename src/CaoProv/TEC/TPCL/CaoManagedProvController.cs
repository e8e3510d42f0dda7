/*
 * Presents a label printer, driven through a BCPControl component, as a CAO controller provider
 * that registers itself as a COM local server. FinalConnect parses the connection option string
 * and requires a TCP "Conn" entry. It copies the other options onto the component and onto this
 * object's properties, attaches the status handler and opens the port. It can then load a saved PC
 * setting and an LFM layout file, whose [Object] and [Sample] sections fill a name-to-value
 * dictionary. FinalExecute maps command names to private wrappers, which, like the direct methods,
 * share one lock, mostly record the component's result code in ResultCode and parse any returned
 * status string into the Status properties.
 */
using ConnOptParser;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Timers;
using CaoProv.TEC.TPCL.Properties;
using System.Runtime.InteropServices;
using ORiN2.ManagedCaoProvBase;
using ORiN2.CAO;
using ORiN2;
using ORiN2.CAO.Provider.Utility;
using System.Reflection;
using System.IO;
using System.Text;

namespace CaoProv.TEC.TPCL
{
    [Guid("4f530741-c5e0-4179-8bd8-f6dbb09255ad")]
    [ComVisible(true)]
    [ProgId("CaoProv.TEC.TPCL")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(CAOPROVLib._ICaoProvControllerEvents))]
    [Serializable]
    public class CaoManagedProvController : CaoManagedProvControllerBase
    {
        #region internalフィールド
        /// <summary>
        /// Created with the instance and configured during connect. FinalDisconnect disposes it and
        /// sets the field to null, and nothing in this class creates it again.
        /// </summary>
        public global::TEC.BCP.Windows.Components.BCPControl bcpControl = new global::TEC.BCP.Windows.Components.BCPControl();
        /// <summary>
        /// Maps object names from the LFM [Object] section to their [Sample] text, or to null when
        /// an object has no sample. It uses the default case-sensitive comparer, unlike the
        /// variable maps, and its keys are appended to the list returned by get_VariableNames.
        /// </summary>
        private Dictionary<string, string> ObjectDataDic = new Dictionary<string, string>();

        /// <summary>
        /// Shared by the direct methods and the command wrappers, so only one of them talks to
        /// bcpControl at a time. OnMessage and the ObjectDataDic methods do not take it.
        /// </summary>
        private readonly object lockObj = new object();
        #endregion

        #region Constructor Destructor
        /// <summary>
        /// The variable maps are static, so only the first instance builds them and later instances
        /// reuse the same dictionaries.
        /// </summary>
        public CaoManagedProvController()
        {
            //初期化

            if (systemVariableMap == null)
            {
                systemVariableMap = new Dictionary<SystemVariableInfo, SystemVariableInfo>();
                InitializeSystemVariableMap();
            }

            if (userVariableMap == null)
            {
                userVariableMap = new Dictionary<UserVariableInfo, UserVariableInfo>();
                InitializeUserVariableMap();
            }
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// Set in FinalConnect before the status handler is attached, because OnMessage reads
        /// Conn.Type for every message.
        /// </summary>
        public ConnOptParser.ParamConn Conn { get; private set; }
        /// <summary>
        /// Either the validated "IssueMode" option or SystemConstant.CON_DEFAULT_VAL_ISSUE_MODE.
        /// OpenPort passes it to the component, and ClosePort and Reset change their behaviour when
        /// it equals IssueMode.SendSync.
        /// </summary>
        public int IssueMode { get; private set; }
        public string LfmFilePath { get; set; }
        /// <summary>
        /// Null unless the "LoadPCIndex" option is given. FinalConnect reads .Value only when that
        /// key exists, and in that case the value has always been set.
        /// </summary>
        public int? LoadPCIndex { get; set; }
        /// <summary>
        /// PrinterStatus holds the raw status text. The Status properties below are parsed from it
        /// by SetPrinterStatus and are cleared on each new status.
        /// </summary>
        public string PrinterStatus { get; private set; }
        public string StatusAutoSendNo { get; private set; }
        public string StatusReqNo { get; private set; }
        public int StatusType { get; private set; }
        public int StatusIssueExpectedCount { get; private set; }
        /// <summary>
        /// Holds the code from the most recent component call and is overwritten by each call.
        /// GetMessage is the one wrapper that leaves it unchanged.
        /// </summary>
        public long ResultCode { get; private set; }

        public override int Attribute
        {
            get { return 0; }
        }

        public override string Help
        {
            get { return ""; }
        }
        #endregion

        #region CaoProv.exeコール可能定義
        /// <summary>
        /// Static, so the entries are shared by every controller in the process. Keys and values
        /// are the same object, and equality ignores case.
        /// </summary>
        public static Dictionary<SystemVariableInfo, SystemVariableInfo> systemVariableMap;   //システム変数の定義
        public static Dictionary<UserVariableInfo, UserVariableInfo> userVariableMap;   //ユーザー変数の定義

        /// <summary>
        /// システム変数を追加する
        /// </summary>
        /// <param name="type"></param>
        /// <param name="name"></param>
        private void AddSystemVariable(ParentObjectType type, string name)
        {
            SystemVariableInfo variableInfo = new SystemVariableInfo(type, name);
            // The indexer assignment replaces an entry whose name matches without regard to case,
            // so re-adding a name does not throw.
            systemVariableMap[variableInfo] = variableInfo;
        }

        /// <summary>
        /// システム変数を新規に作成する
        /// </summary>
        private void InitializeSystemVariableMap()
        {
            // Every entry is registered under the Controller parent, which is the only parent
            // get_VariableNames lists.
            AddSystemVariable(ParentObjectType.Controller, "@MAKER_NAME");
            AddSystemVariable(ParentObjectType.Controller, "@VERSION");
            AddSystemVariable(ParentObjectType.Controller, "@PORT_SETTING");
            AddSystemVariable(ParentObjectType.Controller, "@RECV_TIMEOUT");
            AddSystemVariable(ParentObjectType.Controller, "@ISSUE_MODE");
            AddSystemVariable(ParentObjectType.Controller, "@LFM_FILE_PATH");
            AddSystemVariable(ParentObjectType.Controller, "@LOAD_PC_INDEX");
            AddSystemVariable(ParentObjectType.Controller, "@SYSTEM_PATH");
            AddSystemVariable(ParentObjectType.Controller, "@USE_PRINTER");
            AddSystemVariable(ParentObjectType.Controller, "@GRAPHIC_TYPE");
            AddSystemVariable(ParentObjectType.Controller, "@CONTROL_CODE");
            AddSystemVariable(ParentObjectType.Controller, "@PRINTER_STATUS");
            AddSystemVariable(ParentObjectType.Controller, "@STATUS_AUTO_SEND_NO");
            AddSystemVariable(ParentObjectType.Controller, "@STATUS_REQ_NO");
            AddSystemVariable(ParentObjectType.Controller, "@STATUS_TYPE");
            AddSystemVariable(ParentObjectType.Controller, "@STATUS_ISSUE_EXPECTED_COUNT");
            AddSystemVariable(ParentObjectType.Controller, "@RESULT_CODE");
        }

        /// <summary>
        /// ユーザー変数を追加する
        /// </summary>
        /// <param name="type"></param>
        /// <param name="name"></param>
        private void AddUserVariable(ParentObjectType type, string name)
        {
            UserVariableInfo variableInfo = new UserVariableInfo(type, name);
            userVariableMap[variableInfo] = variableInfo;
        }

        /// <summary>
        /// ユーザー変数を新規に作成する
        /// </summary>
        private void InitializeUserVariableMap()
        {
        }
        #endregion

        #region Registry functions(Serverとして登録する時に必要な関数)
        /// <summary>
        /// Register or unregister the CaoProv for use with the ORiN2.Connection.
        /// </summary>
        [ComRegisterFunction]
        static internal void RegisterFunction(Type type)
        {
            // Registers the class as a COM local server under the ProgId given above and with the
            // description text shown here.
            RegasmRegisterLocalServer(type, "CaoProv.TEC.TPCL", "TEC TPCL CAO Provider");
        }
        [ComUnregisterFunction]
        static internal void UnregisterFunction(Type type)
        {
            RegasmUnregisterLocalServer(type);
        }
        #endregion
        #region ManagedCaoProvControllerイベント
        /// <summary>
        /// Connectの処理 装置に接続する時行われます。
        /// Connect()から呼ばれます
        /// </summary>
        /// <param name="bstrName">接続時に指定した名前</param>
        /// <param name="bstrOption">接続時に指定したオプション</param>
        /// <exception cref="CAOException">接続時にエラーが発生しました</exception>
        protected override void FinalConnect(string bstrName, string bstrOption)
        {

            OptionStringParser parser = new OptionStringParser(bstrOption);
            // Becomes true only after OpenPort succeeds. The catch block then closes the port only
            // if it was actually opened, because earlier failures have nothing to close.
            bool isOpened = false;

            try
            {
                const string connKey = "Conn";
                if (!parser.ContainsKey(connKey))
                {
                    // A missing "Conn" key fails before any property or component setting is
                    // changed.
                    throw new ArgumentNullException(connKey);
                }

                Conn = ConnOptParser.ConnOptParser.GetConnectOption(parser, null);

                // ポートオプションのチェック
                switch (Conn.Type)
                {
                    // Only TCP is accepted. SetAddControllerOption casts Conn to ParamConnEth and
                    // relies on this check having passed.
                    case ConnType.TCP:
                        break;
                    default:
                        throw new ArgumentException(Resources.MSG_ERR_INVALID_CONN_TYPE);
                }

                // Runs before OpenPort so that IssueMode, the port string and the other component
                // settings are in place when the port opens. Any invalid option throws here, while
                // isOpened is still false.
                SetAddControllerOption(parser);

                // FinalDisconnect removes this handler again.
                bcpControl.OnStatus += new global::TEC.BCP.Windows.Components.OnStatusEventHandler(OnMessage);
                OpenPort();
                isOpened = true;

                // Lfmファイルのロード
                if (parser.ContainsKey("LoadPCIndex"))
                {
                    // Loaded before the LFM file, and only when the option was given. A false
                    // result from the component throws, and the catch below closes the port.
                    LoadPCSave(LoadPCIndex.Value);
                }
                if (parser.ContainsKey("LfmFilePath"))
                {
                    LoadLfmFile(LfmFilePath);

                    // Rereads the same file from disk to build ObjectDataDic, after the component
                    // has loaded it successfully. A parse error here also closes the port and is
                    // rethrown.
                    CreateObjectDataDic();
                }
            }
            catch (Exception)
            {
                if (isOpened)
                {
                    ClosePort();
                }
                // A bare throw rethrows the original exception with its stack trace.
                throw;
            }
        }
        /// <summary>
        /// Disconnectの処理　装置から切断する時に行われます。
        /// </summary>
        protected override void FinalDisconnect()
        {
            // Exceptions from ClosePort, including its TimeoutException, are swallowed so that the
            // handler is still detached and the component disposed in the finally block.
            try
            {
                ClosePort();
            }
            catch
            {
            }
            finally
            {
                if (bcpControl != null)
                {
                    // A new delegate for the same method and target compares equal to the one
                    // added in FinalConnect, so this removes that subscription.
                    bcpControl.OnStatus -= new global::TEC.BCP.Windows.Components.OnStatusEventHandler(OnMessage);
                    bcpControl.Dispose();
                    bcpControl = null;
                }
            }
        }

        /// <summary>
        /// 開放処理　(マネージオブジェクトのリリース)
        /// </summary>
        protected override void DisposeManagedObjects()
        {
        }

        /// <summary>
        /// 開放処理　(アンマネージオブジェクトのリリース)
        /// </summary>
        protected override void DisposeUnmanagedObjects()
        {
        }

        protected override object FinalExecute(string command, object data)
        {
            object ret = null;

            // Command names must match exactly, including case. Any other name returns null.
            switch (command)
            {
                case "GetStatus":
                    ret = GetStatus();
                    break;
                case "Issue":
                    ret = Issue(data);
                    break;
                case "SendCommand":
                    ret = SendCommand(data);
                    break;
                case "GetMessage":
                    ret = GetMessage(data);
                    break;
                case "Feed":
                    ret = Feed(data);
                    break;
                case "Reset":
                    ret = Reset(data);
                    break;
                case "SetPCSave":
                    ret = SetPCSave(data);
                    break;
                default:
                    //ここに入ることはないはず。
                    break;
            }

            return ret;
        }

        public override object get_CommandNames(string bstrOption)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        public override object get_ExtensionNames(string bstrOption)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        public override object get_FileNames(string bstrOption)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        public override object get_RobotNames(string bstrOption)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        public override object get_TaskNames(string bstrOption)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        public override object get_VariableNames(string bstrOption)
        {
            // Lists the controller's system variable names first, followed by the LFM object
            // names. The user variable map is not read here.
            List<string> varNames = new List<string>();
            //システム変数
            foreach (SystemVariableInfo varInfo in systemVariableMap.Keys)
            {
                if (varInfo.ParentObject == ParentObjectType.Controller)
                {
                    varNames.Add(varInfo.Name);
                }
            }
            //ユーザー変数
            foreach (string varName in ObjectDataDic.Keys)
            {
                varNames.Add(varName);
            }

            return varNames.ToArray();
        }
        #endregion

        #region ManagedCaoProvControllerメソッド

        protected override CaoManagedProvCommandBase CreateCommand(string name, string option)
        {
            // The name and option are ignored, and each call returns a new default object. The
            // same holds for the other Create methods below.
            return new CaoManagedProvCommand();
        }

        protected override CaoManagedProvExtensionBase CreateExtension(string name, string option)
        {
            return new CaoManagedProvExtension();
        }

        protected override CaoManagedProvFileBase CreateFile(string name, string option)
        {
            return new CaoManagedProvFile();
        }

        protected override CaoManagedProvRobotBase CreateRobot(string name, string option)
        {
            return new CaoManagedProvRobot();
        }

        protected override CaoManagedProvTaskBase CreateTask(string name, string option)
        {
            return new CaoManagedProvTask();
        }

        protected override CaoManagedProvVariableBase CreateVariable(string name, string option)
        {
            return new CaoManagedProvVariable();
        }

        /// <summary>
        /// Connectメソッドで指定された、オプション情報をパースし、CaoProvのプロパティに格納する。
        /// </summary>
        /// <param name="parser"></param>
        private void SetAddControllerOption(OptionStringParser parser)
        {
            ParamConnEth paramEth = (ParamConnEth)Conn;
            bcpControl.PortSetting = string.Format("TCP://{0}:{1}", paramEth.DestIP, paramEth.DestPort);

            string key;
            key = "Timeout";
            if (parser.ContainsKey(key))
            {
                bcpControl.RecvTimeout = GetIntValueFromParser(parser, key);
            }

            key = "IssueMode";
            if (parser.ContainsKey(key))
            {
                int value = GetIntValueFromParser(parser, key);
                // A value outside CON_MIN_VAL_ISSUE_MODE..CON_MAX_VAL_ISSUE_MODE, bounds included,
                // throws. An absent key falls back to the default value.
                if (value < SystemConstant.CON_MIN_VAL_ISSUE_MODE || SystemConstant.CON_MAX_VAL_ISSUE_MODE < value)
                {
                    throw new ArgumentOutOfRangeException(key);
                }

                IssueMode = value;
            }
            else
            {
                IssueMode = SystemConstant.CON_DEFAULT_VAL_ISSUE_MODE;
            }

            key = "LfmFilePath";
            if (parser.ContainsKey(key))
            {
                string value = parser[key];
                // An empty or whitespace-only path is rejected. The file's existence is not
                // checked here; LoadLfmFile and CreateObjectDataDic find out later.
                if (value == null || string.IsNullOrWhiteSpace(value))
                {
                    throw new ArgumentException(string.Format(Resources.MSG_ERR_IS_NULL_OR_WHITE_SPACE, key));
                }
                LfmFilePath = value;
            }

            key = "LoadPCIndex";
            if (parser.ContainsKey(key))
            {
                // Text that is not an integer throws from GetIntValueFromParser. With no key, the
                // property is reset to null.
                LoadPCIndex = GetIntValueFromParser(parser, key);
            }
            else
            {
                LoadPCIndex = null;
            }

            key = "SystemPath";
            if (parser.ContainsKey(key))
            {
                string value = parser[key];
                if (value == null || string.IsNullOrWhiteSpace(value))
                {
                    throw new ArgumentException(string.Format(Resources.MSG_ERR_IS_NULL_OR_WHITE_SPACE, key));
                }
                // Unlike LfmFilePath, the directory must already exist when the connection is
                // made.
                if (!Directory.Exists(value))
                {
                    throw new DirectoryNotFoundException(string.Format(Resources.MSG_ERR_DIRECTORY_NOT_FOUND, key));
                }

                bcpControl.SystemPath = value;
            }
            else
            {
                // Without the option, the folder containing this provider's assembly is used.
                bcpControl.SystemPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }

            key = "UsePrinter";
            if (parser.ContainsKey(key))
            {
                bcpControl.UsePrinter = GetIntValueFromParser(parser, key);
            }

            key = "GraphicType";
            if (parser.ContainsKey(key))
            {
                bcpControl.GraphicType = GetIntValueFromParser(parser, key);
            }

            key = "ControlCode";
            if (parser.ContainsKey(key))
            {
                bcpControl.ControlCode = GetIntValueFromParser(parser, key);
            }
        }
        #endregion

        #region CAOProviderApplicationキータスク実行関数
        /// <summary>
        /// OptionStringParserから対象のキーの整数型の値を取得する。
        /// 値が整数でない場合は例外をスローする。
        /// </summary>
        /// <param name="parser"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        private int GetIntValueFromParser(OptionStringParser parser, string key)
        {
            int value;
            // int.TryParse accepts surrounding whitespace and a sign, so " 12" gives 12, while
            // "12.0" or "abc" throws an ArgumentException naming the key and "int".
            if (!int.TryParse(parser[key], out value))
            {
                throw new ArgumentException(string.Format(Resources.MSG_ERR_INVALID_ARGUMENT_TYPE, key, "int") );
            }
            return value;
        }

        /// <summary>
        /// 受け取ったプリンターステータスを変数に格納する
        /// </summary>
        /// <param name="printerStatus"></param>
        private void SetPrinterStatus(string printerStatus)
        {
            // The derived fields are cleared first, so a null or empty status leaves them at 0 or
            // null rather than keeping values from an earlier status.
            StatusType = 0;
            StatusReqNo = null;
            StatusAutoSendNo = null;
            StatusIssueExpectedCount = 0;

            PrinterStatus = printerStatus;

            if (string.IsNullOrEmpty(printerStatus))
            {
                return;
            }

            // ステータス情報自体を解析して設定する
            int statType;
            // Reads the type from a fixed slice of the string. Any non-empty status must be long
            // enough for all three slices, or Substring throws ArgumentOutOfRangeException. If the
            // slice is not numeric, statType becomes 0 and StatusType stays 0.
            if (int.TryParse(printerStatus.Substring(SystemConstant.CON_STATUS_TYPE_START_INDEX, SystemConstant.CON_STATUS_TYPE_LENGTH), out statType))
            {
                StatusType = statType;
            }

            string statNo = printerStatus.Substring(SystemConstant.CON_STATUS_NO_START_INDEX, SystemConstant.CON_STATUS_NO_LENGTH);
            int issueCount;
            // The same number slice goes to StatusReqNo for type 1 or to StatusAutoSendNo for type
            // 2. The other field stays null, and any other type sets neither.
            switch (statType)
            {
                case 1:
                    StatusReqNo = statNo;
                    break;
                case 2:
                    StatusAutoSendNo = statNo;
                    break;
                default:
                    break;
            }

            // If the count slice is not numeric, StatusIssueExpectedCount keeps the 0 set above.
            if (int.TryParse(printerStatus.Substring(SystemConstant.CON_STATUS_ISSUE_EXPECTED_COUNT_START_INDEX, SystemConstant.CON_STATUS_ISSUE_EXPECTED_COUNT_LENGTH), out issueCount))
            {
                StatusIssueExpectedCount = issueCount;
            }
        }

        /// <summary>
        /// SDKからメッセージが渡ってきた時の処理
        /// </summary>
        /// <param name="printerStatus"></param>
        /// <param name="result"></param>
        private void OnMessage(string printerStatus, long result)
        {
            // タスク番号には結果コードを使う
            object taskNumber = result;

            int messageType;
            string message;
            switch (result)
            {
                case SystemConstant.CON_RESULT_CODE_PRINTER_STATUS:
                    messageType = (int)SystemConstant.MessageNumber.PrinterStatus;
                    message = printerStatus;
                    SetPrinterStatus(printerStatus);
                    break;
                default:
                    messageType = (int)SystemConstant.MessageNumber.OtherStatus;
                    message = string.Empty;
                    break;
            }

            // The address is the destination IP text for TCP and an empty string for any other
            // type.
            string address = string.Empty;
            switch (Conn.Type)
            {
                case ConnType.TCP:
                    address = ((ParamConnEth)Conn).DestIP.ToString();
                    break;
                default:
                    break;
            }

            // Uses local time. The task number is the boxed result code.
            CaoManagedProvMessage messageObj = new CaoManagedProvMessage(messageType, taskNumber, DateTime.Now, message, address);
            FireOnMessage(messageObj, 0);
        }

        // MACT仕様 : 文字列(objName) ※objName = 文章名.オブジェクト名
        // AutoFormID_のオブジェット名は指定しない。
        public string GetObjectData(string objectName)
        {
            string objectData;

            // Returns null both for an unknown name and for an object that has no Sample line, so
            // callers cannot tell the two apart.
            if (!ObjectDataDic.TryGetValue(objectName, out objectData))
            {
                return null;
            }
            return objectData;
        }

        // MACT仕様 : 文字列(objName, objData) ※objName = 文章名.オブジェクト名
        // AutoFormID_およびAutoKeyID_からはじまる文章名は指定しない。
        public void SetObjectDataDic(string objectName, string objectData)
        {
            // Adds or replaces an entry in the local dictionary only; SetObjectDataEx is the call
            // that passes data to the component.
            ObjectDataDic[objectName] = objectData;
        }

        public void CreateObjectDataDic()
        {
            // Cleared first. Entries are added only after the whole file is read, so a read error
            // leaves the dictionary empty, and a duplicate name in the final loop leaves it partly
            // filled.
            ObjectDataDic.Clear();

            string readStr = string.Empty;
            // Objextを見つければフラグを立てる
            bool isObject = false;
            // Sampleを見つければフラグを立てる
            bool isSample = false;

            Dictionary<int, string> objectNames = new Dictionary<int, string>();
            Dictionary<int, string> sampleValues = new Dictionary<int, string>();

            // エンコードしよう
            using (StreamReader sr = new StreamReader(LfmFilePath, Encoding.GetEncoding(Resources.LFM_FILE_ENCODE)))
            {
                while ((readStr = sr.ReadLine()) != null)
                {
                    // A bracketed line switches sections. Any section other than [Object] or
                    // [Sample] turns both flags off, so its lines are ignored, and so is a line
                    // without "=", such as a blank line.
                    if (readStr.StartsWith("[") && readStr.EndsWith("]"))
                    {
                        // Object：もしObjectだったらフラグを立てる
                        isObject = readStr == "[Object]";
                        isSample = readStr == "[Sample]";
                    }
                    else if (readStr.Contains("="))
                    {
                        if (isObject)
                        {
                            // Key：英数字若しくはアスタ―(*)及びアンダースコア(_)で構成される。英数字は数字、アルファベットの大小区別ともに許される。
                            int j = readStr.IndexOf("=");
                            // The part before the first "=" must be integer text, or int.Parse
                            // throws FormatException. The data needs at least one comma. For
                            // example, 3=0,"Price" gives number 3 and name Price.
                            string key = readStr.Substring(0, j);
                            string objdata = readStr.Substring(j + 1);
                            string[] split_objdata = objdata.Split(',');
                            // The name is the second comma-separated field with its quotes
                            // removed. A duplicate number throws, and a duplicate name throws
                            // later at Add.
                            objectNames.Add(int.Parse(key), split_objdata[1].Trim('\"'));
                        }
                        if (isSample)
                        {
                            int j = readStr.IndexOf("=");
                            string key = readStr.Substring(0, j);
                            // Skips "=" and the character after it, drops the last character, then
                            // collapses doubled quotes. For example, 3="12""5" gives 12"5 and 3=""
                            // gives an empty string, while 3= throws ArgumentOutOfRangeException.
                            string objdata = readStr.Substring(j + 2, readStr.Length - 1 - (j + 2));
                            objdata = objdata.Replace("\"\"", "\"");
                            sampleValues.Add(int.Parse(key), objdata);
                        }
                    }
                }
            }


            // Object定義
            foreach (KeyValuePair<int, string> pair in objectNames)
            {
                string valData = string.Empty;
                if (sampleValues.TryGetValue(pair.Key, out valData))
                {
                    ObjectDataDic.Add(pair.Value, valData);
                }
                else
                {
                    ObjectDataDic.Add(pair.Value, null);
                }
            }
        }

        private bool IsNullOrDBNullObject(object obj)
        {
            // Treats a null reference and DBNull alike, which is how a COM VT_NULL argument
            // arrives, so both count as a missing argument.
            return (obj == null) || obj.GetType().Equals(typeof(DBNull));
        }
        #endregion

        #region ダイレクトメソッド定義
        // 引数は(lfmFilePath)
        public void LoadLfmFile(string lfmFilePath)
        {
            lock (lockObj)
            {
                long lCode;
                // ResultCode is stored before ret is checked, so it still holds the failing code
                // when the exception is thrown. The message shows the code in hex; 255, for
                // example, appears as "FF".
                bool ret = bcpControl.LoadLfmFile(lfmFilePath, out lCode);
                ResultCode = lCode;

                if (!ret)
                {
                    throw new Exception(string.Format(Resources.MSG_ERR_RESULT_FALSE, "LoadLfmFile", lCode.ToString("X")));
                }
            }
        }

        // 引数は(number)
        public void LoadPCSave(int loadPcIndex)
        {
            lock (lockObj)
            {
                long lCode;
                bool ret = bcpControl.LoadPCSave(loadPcIndex, out lCode);
                ResultCode = lCode;

                if (!ret)
                {
                    throw new Exception(string.Format(Resources.MSG_ERR_RESULT_FALSE, "LoadPCSave", lCode.ToString("X")));
                }
            }
        }

        // 引数はなし (タイムアウト:５秒)
        public void ClosePort()
        {
            lock (lockObj)
            {
                long lCode;
                int SendBuffCount;  //送信バッファの件数
                // The timer starts counting when it is constructed and bounds the whole wait.
                // Disposing it at the end of the using block stops it.
                using (OneShotTimer limitTimer = new OneShotTimer(SystemConstant.CON_VAL_GET_SEND_BUFF_COUNT_WAIT_MILLISECOND))
                {
                    //排紙指示モード指定が「非同期」の場合、送信バッファにある
                    //コマンドが全て送信されるのを待つ必要がある。
                    if (IssueMode == (int)SystemConstant.IssueMode.SendSync)
                    {
                        //送信バッファにあるデータが全て送信されるまでループ
                        do
                        {
                            // Polls with no delay between calls until the buffer count reaches 0
                            // or the time limit passes. In any mode other than SendSync there is
                            // no wait at all.
                            this.bcpControl.GetSendBuffCount(out SendBuffCount, out lCode);
                            ResultCode = lCode;
                        }
                        while (SendBuffCount > 0 && !limitTimer.IsTimeUp);
                    }

                    if (limitTimer.IsTimeUp)
                    {
                        // Thrown before bcpControl.ClosePort, so the port stays open in this case.
                        // FinalDisconnect catches the exception and disposes the component anyway.
                        throw new TimeoutException();
                    }
                }

                bcpControl.ClosePort(out lCode);
                ResultCode = lCode;
            }
        }

        // 引数はなし
        public void OpenPort()
        {
            lock (lockObj)
            {
                long lCode;
                // The issue mode chosen at connect time is fixed when the port opens; changing
                // IssueMode later does not reopen the port.
                bool ret = bcpControl.OpenPort(IssueMode, out lCode);
                ResultCode = lCode;

                if (!ret)
                {
                    throw new Exception(string.Format(Resources.MSG_ERR_RESULT_FALSE, "OpenPort", lCode.ToString("X")));
                }
            }
        }

        //MACT仕様：文字列(objName, objData)  ※文章名.オブジェクト名
        //AutoFormID_およびAutoKeyID_からはじまる文章名は指定しない。
        public void SetObjectDataEx(string objectName, string objectData)
        {
            lock (lockObj)
            {
                long lCode;
                bool ret = bcpControl.SetObjectDataEx(objectName, objectData, out lCode);
                ResultCode = lCode;

                if (!ret)
                {
                    throw new Exception(string.Format(Resources.MSG_ERR_RESULT_FALSE, "SetObjectDataEx", lCode.ToString("X")));
                }
            }
        }

        /// <summary>
        /// Issue メソッドを実行します。
        /// </summary>
        /// <param name="option">LFM　ファイルに記述している PrintStart の引数。</param>
        /// <remarks>
        /// Optionに0から8までの整数値をとります。
        /// ラベルのタテ方向の印刷開始位置の調整に利用できます。(0は基準位置)
        /// 0から4は調整の前方向,5から8は調整の後ろ方向になっています。
        /// Optionは、LFMファイルでのPrintStartの引数と同じです。
        /// Optionに2つの値を設定できます。
        /// 第2引数には疑似カット単位数を指定出来ます。
        /// </remarks>
        /// <returns></returns>
        private bool Issue(object option)
        {
            int adjust;
            int cutCount = 0;

            lock (lockObj)
            {
                // Accepts an int or an int[]. A boxed int always parses from its own text, so only
                // the int[] branch or an error remains. Other types, including long and the string
                // "3", throw.
                if (IsNullOrDBNullObject(option))
                {
                    throw new ArgumentNullException();
                }
                else if (!option.GetType().Equals(typeof(int)) || !int.TryParse(option.ToString(), out adjust))
                {
                    if (option.GetType().Equals(typeof(int[])))
                    {
                        // The first element is the adjustment and an optional second element is
                        // the cut count, which otherwise stays 0. Extra elements are ignored and
                        // an empty array throws. For example, {3, 2} gives adjust 3 and cutCount
                        // 2.
                        int[] options = (int[])option;
                        if (options.Length > 0)
                        {
                            adjust = options[0];
                        }
                        else
                        {
                            throw new ArgumentException();
                        }

                        if (options.Length > 1)
                        {
                            cutCount = options[1];
                        }
                    }
                    else
                    {
                        throw new ArgumentException(string.Format(Resources.MSG_ERR_INVALID_ARGUMENT_TYPE, "Parameter", "int" + Resources.MSG_WORD_OR + "int[]"));
                    }
                }

                string stateObj = null;
                long lCode = 0;
                bool res = bcpControl.Issue(adjust, cutCount, ref stateObj, ref lCode);
                ResultCode = lCode;
                // The status string filled in by the component is parsed into the Status
                // properties even when res is false.
                SetPrinterStatus(stateObj);

                return res;
            }
        }

        /// <summary>
        /// Feed メソッドを実行します。
        /// </summary>
        /// <param name="option">送り方向とフィード量を指定して下さい。</param>
        /// <remarks>
        /// <para>1…[Target Name]を用紙リリースポジション(ピール位置)にします。</para>
        /// <para>2…[Target Name]を用紙リリースポジション(ピール位置)に後進で戻します。</para>
        /// <para>3…ステッピングモータを正方向に（送り方向へ）回転させます。</para>
        /// <para>4…ステッピングモータを逆方向に（巻き取り方向に）回転させます。</para>
        /// </remarks>
        /// <returns></returns>
        /// <exception cref="CAOException">コマンドが不正です</exception>
        /// <exception cref="CAOException">引数　３が範囲外です</exception>
        private bool Feed(object option)
        {
            int param;
            string stateObj;
            long lCode = 0;

            lock (lockObj)
            {
                param = 0;
                stateObj = null;

                // A null or DBNull option sends 0. Only a boxed int is accepted otherwise.
                if (!IsNullOrDBNullObject(option))
                {
                    if (!option.GetType().Equals(typeof(int)) || !int.TryParse(option.ToString(), out param))
                    {
                        throw new ArgumentException(string.Format(Resources.MSG_ERR_INVALID_ARGUMENT_TYPE, "Parameter", "int"));
                    }
                }

                bool res = bcpControl.Feed(param, ref stateObj, ref lCode);
                ResultCode = lCode;
                SetPrinterStatus(stateObj);

                return res;
            }
        }

        /// <summary>
        /// GetMessage メソッドを実行します。
        /// </summary>
        /// <param name="option">取得したいメッセージ種別を指定して下さい。</param>
        /// <remarks>
        /// <para>101…ソフトウェアバージョンを取得します。</para>
        /// <para>201…エラーカウンタを取得します。</para>
        /// <para>202…リトライカウンタの値を取得します。</para>
        /// <para>203…ダメージドットカウンタの値を取得します。</para>
        /// <para>205…ドンズマリカウンタの値を取得します。</para>
        /// <para>206…通信データバックアップ機能エリアの残量を取得します。</para>
        /// </remarks>
        /// <returns>指定された文字列</returns>
        /// <exception cref="CAOException">コマンドが不正です</exception>
        private string GetMessage(object option)
        {
            lock (lockObj)
            {
                if (IsNullOrDBNullObject(option))
                {
                    throw new ArgumentNullException();
                }

                // Only a string is accepted. The text is passed through unchanged, and msg is
                // returned as the component filled it, which may be null.
                if (!option.GetType().Equals(typeof(string)))
                {
                    throw new ArgumentException(string.Format(Resources.MSG_ERR_INVALID_ARGUMENT_TYPE, "Parameter", "string"));
                }
                string param = option.ToString();
                string msg = null;

                bcpControl.GetMessage(param, ref msg);

                return msg;
            }
        }

        /// <summary>
        /// GetStatus メソッドを実行します。
        /// </summary>
        /// <remarks>
        /// プリンタステータスを取得する。
        /// </remarks>
        /// <returns>指定された文字列</returns>
        private string GetStatus()
        {
            lock (lockObj)
            {
                string message = null;
                long lCode = 0;
                // The raw status string is returned to the caller as well as being parsed into the
                // Status properties.
                bcpControl.GetStatus(ref message, ref lCode);
                ResultCode = lCode;
                SetPrinterStatus(message);

                return message;
            }
        }
        /// <summary>
        /// SendCommand メソッドを実行します。
        /// </summary>
        /// <param name="option">プリンタに送信するコマンドを指定して下さい。</param>
        /// <remarks>
        /// サンプルではLOADコマンドを送信します。
        /// <para>LOAD,&lt;I1&gt;,&lt;I2&gt;,&lt;C1&gt;,&lt;C2&gt;,&lt;C3&gt; LFMファイルをロードする</para>
        /// <para>SAVE,&lt;I1&gt;,&lt;I2&gt;,&lt;I3&gt; 印字開始位置の調整値を保存する</para>
        /// <para>SAVE_RESET,&lt;I1&gt; プリンタステータスのリセットとカウンタの値を保存する</para>
        /// <para>SAVE_COUNTER,&lt;I1&gt; エラーカウンタの値を保存する</para>
        /// <para>SAVE_RTC,&lt;I1&gt;,&lt;I2&gt;,&lt;C1&gt;,&lt;I3&gt;,&lt;I4&gt;,&lt;I5&gt;,&lt;I6&gt; RTCの時刻を設定し保存する</para>
        /// <para>SAVE_REEL_LENGTH,&lt;I1&gt;,&lt;I2&gt; セット済みの用紙長を保存する</para>
        /// </remarks>
        /// <returns>コマンドの送信結果</returns>
        private bool SendCommand(object option)
        {
            string commandStr;
            long lCode;

            lock (lockObj)
            {
                // The blank-text check runs before the type check, so a non-string value whose
                // ToString is blank gets the blank-parameter error rather than the type error.
                if (IsNullOrDBNullObject(option) || string.IsNullOrWhiteSpace(option.ToString()))
                {
                    throw new ArgumentException(string.Format(Resources.MSG_ERR_IS_NULL_OR_WHITE_SPACE, "Parameter"));
                }

                if (!option.GetType().Equals(typeof(string)))
                {
                    throw new ArgumentException(string.Format(Resources.MSG_ERR_INVALID_ARGUMENT_TYPE, "Parameter", "string"));
                }

                commandStr = option.ToString();

                //コマンドの送信
                bool res = bcpControl.SendCommand(commandStr, out lCode);
                ResultCode = lCode;
                return res;
            }
        }

        /// <summary>
        /// Reset メソッドを実行します。
        /// </summary>
        /// <remarks>
        /// デフォルトのパラメータではリセット後のプリンタステータスをUnknownで返します。
        /// <para>0…プリンタステータスにUnknownを返します。</para>
        /// <para>1…正常な状態のプリンタステータスを返します。</para>
        /// <para>2…プリンタのハードウェアの初期化はおこなわず、オーサリングソフトウェアの初期化(画面上に表示されている内容や、ラベル情報のキャンセル)だけをします。</para>
        /// </remarks>
        /// <returns></returns>
        /// <exception cref="CAOException">コマンドが不正です</exception>
        private bool Reset(object option)
        {
            // Defaults to CON_DEFAULT_VAL_RESET_TYPE and CON_DEFAULT_VAL_WAIT. Unlike Issue, an
            // empty int[] keeps both defaults instead of throwing.
            int param, second = SystemConstant.CON_DEFAULT_VAL_WAIT;
            long lCode;

            lock (lockObj)
            {
                param = SystemConstant.CON_DEFAULT_VAL_RESET_TYPE;

                if (!IsNullOrDBNullObject(option))
                {
                    if (!option.GetType().Equals(typeof(int)) || !int.TryParse(option.ToString(), out param))
                    {
                        if (option.GetType().Equals(typeof(int[])))
                        {
                            int[] options = (int[])option;
                            if (options.Length > 0)
                            {
                                param = options[SystemConstant.CON_EXC_RESET_OPTION_INDEX_RESET_TYPE];
                            }
                            if (options.Length > 1)
                            {
                                second = options[SystemConstant.CON_EXC_RESET_OPTION_INDEX_WAIT];
                            }
                        }
                        else
                        {
                            throw new ArgumentException(string.Format(Resources.MSG_ERR_INVALID_ARGUMENT_TYPE, "Parameter", "int" + Resources.MSG_WORD_OR + "int[]"));
                        }
                    }
                }

                bool res = bcpControl.Reset(second, param, out lCode);
                ResultCode = lCode;

                // パラメータが1かつ排紙指示モードが1の場合
                if (1 == param && IssueMode == (int)SystemConstant.IssueMode.SendSync)
                {
                    // 指定値実行
                    Thread.Sleep(new TimeSpan(0, 0, second));
                }

                return res;
            }
        }

        /// <summary>
        /// SetPCSave メソッドを実行します。
        /// </summary>
        /// <param name="option">LFM　ファイルに記述している SetPCSave の引数。</param>
        /// <remarks>
        /// <para>0…LoadPCSave(0)と同等</para>
        /// <para>1…LoadPCSave(0)と同等 (初期値)</para>
        /// <para>2…連携ソフトの設定情報を破棄する</para>
        /// </remarks>
        /// <returns></returns>
        private bool SetPCSave(object option)
        {
            int adjust;
            long lCode;

            lock (lockObj)
            {
                // The default parameter is 1.
                adjust = 1;

                if (!IsNullOrDBNullObject(option))
                {
                    // Only a boxed int is accepted. A null or DBNull option keeps 1.
                    if (!option.GetType().Equals(typeof(int)) || !int.TryParse(option.ToString(), out adjust))
                    {
                        throw new ArgumentException(string.Format(Resources.MSG_ERR_INVALID_ARGUMENT_TYPE, "Parameter", "int"));
                    }
                }

                bool res = bcpControl.SetPCSave(adjust, out lCode);
                ResultCode = lCode;

                return res;
            }
        }
        #endregion
    }
    #region システム変数
    /// <summary>
    /// システム変数の情報を持ちます。
    /// </summary>
    [ComVisible(false)]
    public class SystemVariableInfo : IComparable<SystemVariableInfo>
    {
        private string _name;
        private ParentObjectType _parentObject;

        public SystemVariableInfo(ParentObjectType parent, string name)
        {
            _parentObject = parent;
            _name = name;
        }

        /// <summary>
        /// 親オブジェクトタイプを取得します。
        /// </summary>
        public ParentObjectType ParentObject
        {
            get { return _parentObject; }
        }

        /// <summary>
        /// 変数名を取得します。
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// コレクション内に有るかを調べる。
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            SystemVariableInfo rhs = obj as SystemVariableInfo;
            if (rhs == null)
            {
                return false;
            }

            // Parent and name must both match, and names are compared after ToUpper, so "@version"
            // equals "@VERSION".
            return (ParentObject == rhs.ParentObject) && (Name.ToUpper() == rhs.Name.ToUpper());
        }

        public override int GetHashCode()
        {
            // Joins the parent and the uppercased name with a tab, so objects that are equal under
            // Equals also produce equal hash codes.
            return string.Format("{0}\t{1}", ParentObject, Name.ToUpper()).GetHashCode();
        }

        #region IComparable<SystemVariableInfo> メンバ

        public int CompareTo(SystemVariableInfo other)
        {
            // Orders by parent type first, then by uppercased name. A null argument throws
            // NullReferenceException.
            int ret = ParentObject.CompareTo(other.ParentObject);
            if (ret == 0)
            {
                ret = Name.ToUpper().CompareTo(other.Name.ToUpper());
            }

            return ret;
        }
        #endregion
    }

    #endregion
    #region ユーザー変数

    /// <summary>
    /// ユーザー変数の情報を持つ。
    /// </summary>
    [ComVisible(false)]
    public class UserVariableInfo : IComparable<UserVariableInfo>
    {
        private string _name;
        private ParentObjectType _parentObject;

        public UserVariableInfo(ParentObjectType parent, string name)
        {
            _parentObject = parent;
            _name = name;
        }

        /// <summary>
        /// 親オブジェクトタイプを取得する。
        /// </summary>
        public ParentObjectType ParentObject
        {
            get { return _parentObject; }
        }

        /// <summary>
        /// 変数名を取得する。
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// コレクション内に有るかを調べる。
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            UserVariableInfo rhs = obj as UserVariableInfo;
            if (rhs == null)
            {
                return false;
            }
            // Uses the same case-insensitive rule as SystemVariableInfo.Equals.
            return (ParentObject == rhs.ParentObject) && (Name.ToUpper() == rhs.Name.ToUpper());
        }

        public override int GetHashCode()
        {
            // Kept consistent with Equals in the same way as SystemVariableInfo.GetHashCode.
            return string.Format("{0}\t{1}", ParentObject, Name.ToUpper()).GetHashCode();
        }

        #region IComparable<UserVariableInfo> メンバ

        public int CompareTo(UserVariableInfo other)
        {
            int ret = ParentObject.CompareTo(other.ParentObject);
            if (ret == 0)
            {
                ret = Name.ToUpper().CompareTo(other.Name.ToUpper());
            }
            return ret;
        }
        #endregion
    }

    #endregion
    #region １回だけ実行するためのタイマー

    /// <summary>
    /// Sets a flag once a fixed time has passed since construction. ClosePort polls the flag to
    /// bound its wait loop.
    /// </summary>
    internal class OneShotTimer : IDisposable
    {
        private System.Timers.Timer timerObj;

        public bool IsTimeUp { get; private set; }

        public OneShotTimer(double timeLimitMilliSeconds)
        {
            IsTimeUp = false;
            timerObj = new System.Timers.Timer(timeLimitMilliSeconds);
            // Without AutoReset the Elapsed event fires only once. It runs on a thread-pool
            // thread, so IsTimeUp changes while the caller is still polling.
            timerObj.AutoReset = false;
            timerObj.Elapsed += (object o, ElapsedEventArgs e) =>
            {
                timerObj.Stop();
                IsTimeUp = true;
            };
            timerObj.Start();
        }

        #region IDisposable メンバ

        public void Dispose()
        {
            // Stopping before disposing keeps IsTimeUp from being set after the owner has finished
            // with the timer.
            timerObj.Stop();
            timerObj.Dispose();
        }
        #endregion
    }

    #endregion
}
