/*
 * Implements a provider variable whose value is routed by name. Names starting with "@" are system
 * variables handled by fixed switch tables, and any other name is a user variable stored through
 * the parent controller. Both kinds are validated against the static systemVariableMap and
 * userVariableMap on CaoManagedProvController, keyed by the parent's object type and the name.
 * That check runs first in FinalInitialize and again on every read or write. The Value getter and
 * setter dispatch on the "@" prefix to the Get/Put helpers, which cast Parent to the controller
 * and read or write its printer-control settings.
 */
using System;
using ORiN2.ManagedCaoProvBase;
using TEC.BCP;

namespace CaoProv.TEC.TPCL
{
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CaoManagedProvVariable : CaoManagedProvVariableBase
    {
        /// <summary>
        /// Names of the system variables this class handles. The switches compare them with the
        /// upper-cased variable name, so each constant must stay fully upper case to ever match.
        /// </summary>
        const String SV_MAKERNAME = "@MAKER_NAME";
        const String SV_VERSION = "@VERSION";
        const String SV_PORT_SETTING = "@PORT_SETTING";
        const String SV_RECV_TIMEOUT = "@RECV_TIMEOUT";
        const String SV_ISSUE_MODE = "@ISSUE_MODE";
        const String SV_LFM_FILE_PATH = "@LFM_FILE_PATH";
        const String SV_LOAD_PC_INDEX = "@LOAD_PC_INDEX";
        const String SV_SYSTEM_PATH = "@SYSTEM_PATH";
        const String SV_USE_PRINTER = "@USE_PRINTER";
        const String SV_GRAPHIC_TYPE = "@GRAPHIC_TYPE";
        const String SV_CONTROL_CODE = "@CONTROL_CODE";
        const String SV_PRINTER_STATUS = "@PRINTER_STATUS";
        const String SV_STATUS_AUTO_SEND_NO = "@STATUS_AUTO_SEND_NO";
        const String SV_STATUS_REQ_NO = "@STATUS_REQ_NO";
        const String SV_STATUS_TYPE = "@STATUS_TYPE";
        const String SV_STATUS_ISSUE_EXPECTED_COUNT = "@STATUS_ISSUE_EXPECTED_COUNT";
        const String SV_RESULT_CODE = "@RESULT_CODE";

        /// <summary>
        /// Decides whether this variable may exist. An "@" name is accepted only if the system map
        /// already holds it for this parent type; otherwise it throws. Any other name is accepted
        /// if it is already in the user map. A new user name is registered only under a controller,
        /// so a new user name under a task, robot, extension or file throws. A repeated controller
        /// user name finds the existing key and adds nothing.
        /// </summary>
        protected override void FinalInitialize(string bstrName, string bstrOption, CaoManagedProvBase parent)
        {
            if (Name.StartsWith("@"))
            {
                // GetObjectType throws InvalidOperationException before any map lookup when the
                // parent is none of the five provider types, a null parent included.
                SystemVariableInfo info = new SystemVariableInfo(GetObjectType(), Name);
                if (CaoManagedProvController.systemVariableMap.ContainsKey(info) == true)
                    return;
                throw new NotImplementedException();
            }
            else
            {
                UserVariableInfo info = new UserVariableInfo(GetObjectType(), Name);
                if (CaoManagedProvController.userVariableMap.ContainsKey(info) == false)
                {
                    if (info.ParentObject != ParentObjectType.Controller)
                    {
                        throw new NotImplementedException();
                    }
                    // The info object is both key and value, so GetUserVariableInfo finds it
                    // later. Because the map is static, the registration outlives this variable
                    // and is seen by any other variable of the same name under a controller.
                    CaoManagedProvController.userVariableMap[info] = info;
                }
            }
        }

        protected override void DisposeManagedObjects()
        {
        }

        protected override void DisposeUnmanagedObjects()
        {
        }

        /// <summary>
        /// Fixed values: every variable reports attribute 0 and an empty help string.
        /// </summary>
        public override int Attribute
        {
            get { return 0; }
        }

        public override string Help
        {
            get { return ""; }
        }

        public override int Microsecond
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Reads and writes route on the "@" prefix alone, the same test FinalInitialize used to
        /// pick which map validated the name.
        /// </summary>
        public override object Value
        {
            get
            {
                object gotObj = null;
                if (Name.StartsWith("@"))
                {
                    gotObj = GetSystemVariableValue();
                }
                else
                {
                    gotObj = GetUserVariableValue();
                }
                // Every result, system or user, passes through ConvertDecimalToCy before it leaves
                // the provider.
                return ManagedCaoProvUtility.ConvertDecimalToCy(gotObj);
            }
            // Writes skip ConvertDecimalToCy; each Put helper works from the incoming value's
            // ToString form itself.
            set
            {
                if (Name.StartsWith("@"))
                {
                    PutSystemVariableValue(value);
                }
                else
                {
                    PutUserVariableValue(value);
                }
            }
        }

        /// <summary>
        /// Maps the runtime type of Parent to the type part of the map keys. The checks are type
        /// tests in a fixed order, and a null Parent fails every test and ends in
        /// InvalidOperationException.
        /// </summary>
        private ParentObjectType GetObjectType()
        {
            if (Parent is CaoManagedProvController)
            {
                return ParentObjectType.Controller;
            }
            if (Parent is CaoManagedProvTask)
            {
                return ParentObjectType.Task;
            }
            if (Parent is CaoManagedProvRobot)
            {
                return ParentObjectType.Robot;
            }
            if (Parent is CaoManagedProvExtension)
            {
                return ParentObjectType.Extension;
            }
            if (Parent is CaoManagedProvFile)
            {
                return ParentObjectType.File;
            }
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Rebuilds the lookup key from the current parent and name and throws unless the system
        /// map holds it, so every read and write repeats the check FinalInitialize made.
        /// </summary>
        private SystemVariableInfo GetSystemVariableInfo()
        {
            SystemVariableInfo info = new SystemVariableInfo(GetObjectType(), Name);
            if (CaoManagedProvController.systemVariableMap.ContainsKey(info) == false)
            {
                throw new NotImplementedException();
            }
            return info;
        }

        /// <summary>
        /// Same check against the user map. A name registered by another variable under a
        /// controller passes here too, since the map is static and shared.
        /// </summary>
        private UserVariableInfo GetUserVariableInfo()
        {
            UserVariableInfo info = new UserVariableInfo(GetObjectType(), Name);
            if (CaoManagedProvController.userVariableMap.ContainsKey(info) == false)
            {
                throw new NotImplementedException();
            }
            return info;
        }

        /// <summary>
        /// Only a controller parent has readable system variables. Every other parent type, and any
        /// controller name missing from the inner switch, ends in NotImplementedException after the
        /// switch.
        /// </summary>
        private object GetSystemVariableValue()
        {
            SystemVariableInfo info = GetSystemVariableInfo();

            // Upper-casing makes the switch match regardless of case: a variable created as
            // "@version" reaches SV_VERSION, provided the map lookup in GetSystemVariableInfo
            // accepted that spelling.
            var varName = info.Name.ToUpper();
            var parentObjType = info.ParentObject;
            bool notImplemented = false;
            object varVal = null;
            switch (parentObjType)
            {
                case ParentObjectType.Controller:
                    {
                        CaoManagedProvController obj = (CaoManagedProvController)Parent;

                        switch (varName)
                        {
                            // The maker name is a fixed literal, and the version is this
                            // assembly's own version; neither is read from the printer.
                            case SV_MAKERNAME:
                                varVal = "SOLVIMEX TEC";
                                break;
                            case SV_VERSION:
                                varVal = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                                break;
                            case SV_PORT_SETTING:
                                // Port setting, receive timeout, system path, printer use, graphic
                                // type and control code are read from the controller's bcpControl.
                                // Issue mode, LFM path, load PC index and the status values are
                                // read from the controller itself.
                                varVal = obj.bcpControl.PortSetting;
                                break;
                            case SV_RECV_TIMEOUT:
                                varVal = obj.bcpControl.RecvTimeout;
                                break;
                            case SV_ISSUE_MODE:
                                varVal = obj.IssueMode;
                                break;
                            case SV_LFM_FILE_PATH:
                                varVal = obj.LfmFilePath;
                                break;
                            case SV_LOAD_PC_INDEX:
                                varVal = obj.LoadPCIndex;
                                break;
                            case SV_SYSTEM_PATH:
                                varVal = obj.bcpControl.SystemPath;
                                break;
                            case SV_USE_PRINTER:
                                varVal = obj.bcpControl.UsePrinter;
                                break;
                            case SV_GRAPHIC_TYPE:
                                varVal = obj.bcpControl.GraphicType;
                                break;
                            case SV_CONTROL_CODE:
                                varVal = obj.bcpControl.ControlCode;
                                break;
                            case SV_PRINTER_STATUS:
                                varVal = obj.PrinterStatus;
                                break;
                            // The auto-send number, request number and status type are returned
                            // only when PrinterStatus is non-empty. Otherwise varVal stays null
                            // and the read returns null without an error, unlike an unknown name.
                            case SV_STATUS_AUTO_SEND_NO:
                                if (!string.IsNullOrEmpty(obj.PrinterStatus))
                                {
                                    varVal = obj.StatusAutoSendNo;
                                }
                                break;
                            case SV_STATUS_REQ_NO:
                                if (!string.IsNullOrEmpty(obj.PrinterStatus))
                                {
                                    varVal = obj.StatusReqNo;
                                }
                                break;
                            case SV_STATUS_TYPE:
                                if (!string.IsNullOrEmpty(obj.PrinterStatus))
                                {
                                    varVal = obj.StatusType;
                                }
                                break;
                            // The expected issue count and the result code have no such guard and
                            // are returned whatever PrinterStatus holds.
                            case SV_STATUS_ISSUE_EXPECTED_COUNT:
                                varVal = obj.StatusIssueExpectedCount;
                                break;
                            case SV_RESULT_CODE:
                                varVal = obj.ResultCode;
                                break;
                            default:
                                notImplemented = true;
                                break;
                        }
                    }
                    break;
                case ParentObjectType.Extension:
                    notImplemented = true;
                    break;
                case ParentObjectType.File:
                    notImplemented = true;
                    break;
                case ParentObjectType.Robot:
                    notImplemented = true;
                    break;
                case ParentObjectType.Task:
                    notImplemented = true;
                    break;
                default:
                    notImplemented = true;
                    break;
            }
            // The flag defers the throw until after the switch, so every unhandled branch ends in
            // the same exception.
            if (notImplemented)
                throw new NotImplementedException();
            return varVal;
        }

        /// <summary>
        /// User values are read only under a controller, matching FinalInitialize, which registers
        /// new user names only there. The value is fetched from the controller's object data by the
        /// variable's name.
        /// </summary>
        private object GetUserVariableValue()
        {
            UserVariableInfo info = GetUserVariableInfo();

            var parentObjType = info.ParentObject;
            bool notImplemented = false;
            object varVal = null;
            switch (parentObjType)
            {
                case ParentObjectType.Controller:
                    {
                        CaoManagedProvController obj = (CaoManagedProvController)Parent;
                        varVal = obj.GetObjectData(info.Name);
                    }
                    break;
                case ParentObjectType.Extension:
                    notImplemented = true;
                    break;
                case ParentObjectType.File:
                    notImplemented = true;
                    break;
                case ParentObjectType.Robot:
                    notImplemented = true;
                    break;
                case ParentObjectType.Task:
                    notImplemented = true;
                    break;
                default:
                    notImplemented = true;
                    break;
            }
            if (notImplemented)
                throw new NotImplementedException();
            return varVal;
        }

        private void PutSystemVariableValue(object value)
        {
            SystemVariableInfo info = GetSystemVariableInfo();

            var varName = info.Name.ToUpper();
            var parentObjType = info.ParentObject;
            bool notImplemented = false;
            switch (parentObjType)
            {
                case ParentObjectType.Controller:
                    {
                        CaoManagedProvController controller = (CaoManagedProvController)Parent;

                        switch (varName)
                        {
                            // [RECVTIMEOUT]
                            case SV_RECV_TIMEOUT:
                                {
                                    int timeout = 0;
                                    // The value is parsed from its string form, so an int 3000 or
                                    // the string "3000" both set 3000. Null, 2.5 or "abc" fail the
                                    // test and throw ArgumentException.
                                    if (value == null || int.TryParse(value.ToString(), out timeout) == false)
                                    {
                                        throw new ArgumentException();
                                    }
                                    controller.bcpControl.RecvTimeout = timeout;
                                }
                                break;
                            // [LFMFILEPATH]
                            case SV_LFM_FILE_PATH:
                                {
                                    // Null, empty or whitespace-only paths are rejected before
                                    // anything is loaded.
                                    if (value == null || String.IsNullOrWhiteSpace(value.ToString()))
                                    {
                                        throw new ArgumentException();
                                    }
                                    var lfmFilePath = value.ToString();
                                    // Order matters: the file is loaded first, so if LoadLfmFile
                                    // throws, LfmFilePath keeps its previous value. The object
                                    // data dictionary is rebuilt only after the new path is
                                    // stored.
                                    controller.LoadLfmFile(lfmFilePath);
                                    controller.LfmFilePath = lfmFilePath;
                                    controller.CreateObjectDataDic();
                                }
                                break;

                            // [LOADPCTABLE]
                            case SV_LOAD_PC_INDEX:
                                {
                                    int indexOfLoadPC = 0;
                                    // LoadPCSave runs before LoadPCIndex is updated, so a failing
                                    // save leaves the reported index unchanged. No range check is
                                    // made here, so any parsed integer, negative included, reaches
                                    // LoadPCSave.
                                    if (value != null && int.TryParse(value.ToString(), out indexOfLoadPC))
                                    {
                                        controller.LoadPCSave(indexOfLoadPC);
                                        controller.LoadPCIndex = indexOfLoadPC;
                                    }
                                    else
                                    {
                                        throw new ArgumentException();
                                    }
                                }
                                break;
                            // [GRAPHIC_TYPE]
                            case SV_GRAPHIC_TYPE:
                                {
                                    int graphicType = 0;
                                    if (value != null && int.TryParse(value.ToString(), out graphicType))
                                    {
                                        // Only the parsed integer is stored. Unlike the control
                                        // code, a new graphic type triggers no file reload or port
                                        // reopen here.
                                        controller.bcpControl.GraphicType = graphicType;
                                    }
                                    else
                                    {
                                        throw new ArgumentException();
                                    }
                                }
                                break;
                            // [CONTROL_CODE]
                            case SV_CONTROL_CODE:
                                {
                                    int controlCode = 0;
                                    if (value != null && int.TryParse(value.ToString(), out controlCode))
                                    {
                                        // The new code is stored on bcpControl before the reload
                                        // below, so it is already in place when the file is
                                        // reloaded or the port reopened.
                                        controller.bcpControl.ControlCode = controlCode;
                                        // LOADコマンドでファイル転送が行われていれば、転送しなおす
                                        if (!string.IsNullOrEmpty(controller.LfmFilePath))
                                        {
                                            controller.LoadLfmFile(controller.LfmFilePath);
                                        }
                                        else
                                        {
                                            // ポートを一旦切断してから開く（環境設定再読み込み用）
                                            controller.ClosePort();
                                            controller.OpenPort();
                                        }
                                    }
                                    else
                                    {
                                        throw new ArgumentException();
                                    }
                                }
                                break;
                            default:
                                notImplemented = true;
                                break;
                        }
                    }
                    break;
                case ParentObjectType.Extension:
                    notImplemented = true;
                    break;
                case ParentObjectType.File:
                    notImplemented = true;
                    break;
                case ParentObjectType.Robot:
                    notImplemented = true;
                    break;
                case ParentObjectType.Task:
                    notImplemented = true;
                    break;
                default:
                    notImplemented = true;
                    break;
            }
            if (notImplemented)
                throw new NotImplementedException();
        }

        /// <summary>
        /// A user value is written only under a controller. A null value takes the same
        /// NotImplementedException path as an unsupported parent. Any other value is stored as its
        /// ToString result, so 12 is kept as "12".
        /// </summary>
        private void PutUserVariableValue(object value)
        {
            UserVariableInfo info = GetUserVariableInfo();

            var parentObjType = info.ParentObject;
            bool notImplemented = false;
            switch (parentObjType)
            {
                case ParentObjectType.Controller:
                    {
                        CaoManagedProvController controller = (CaoManagedProvController)Parent;
                        if (value == null)
                        {
                            notImplemented = true;
                        }
                        else
                        {
                            var val = value.ToString();
                            // SetObjectDataEx runs first; if it throws, SetObjectDataDic is
                            // skipped and the dictionary keeps its old value.
                            controller.SetObjectDataEx(info.Name, val);
                            controller.SetObjectDataDic(info.Name, val);
                        }
                    }
                    break;
                case ParentObjectType.Extension:
                    notImplemented = true;
                    break;
                case ParentObjectType.File:
                    notImplemented = true;
                    break;
                case ParentObjectType.Robot:
                    notImplemented = true;
                    break;
                case ParentObjectType.Task:
                    notImplemented = true;
                    break;
                default:
                    notImplemented = true;
                    break;
            }

            if (notImplemented)
            {
                throw new NotImplementedException();
            }
        }
    }
}
