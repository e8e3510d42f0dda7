// Stand-in for ORiN2.ManagedCaoProvBase, the middleware's provider base classes, which can't be
// had here. It declares the members that the provider overrides or calls, and the calls that the
// middleware makes into a provider (Connect, Execute, Add..., Disconnect), so that a host program
// can load and drive the provider. Registration writes the keys of a COM local server into the
// registry that the runtime offers (under Mono, its own registry files).
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace ORiN2.ManagedCaoProvBase
{
    public abstract class CaoManagedProvBase
    {
        public string Name { get; private set; }

        public CaoManagedProvBase Parent { get; private set; }

        public abstract int Attribute { get; }

        public abstract string Help { get; }

        /// <summary>
        /// Called by the middleware right after it creates an object.
        /// </summary>
        public void Initialize(string name, string option, CaoManagedProvBase parent)
        {
            Name = name;
            Parent = parent;
            FinalInitialize(name, option, parent);
        }

        protected virtual void FinalInitialize(string bstrName, string bstrOption, CaoManagedProvBase parent)
        {
        }

        protected abstract void DisposeManagedObjects();

        protected abstract void DisposeUnmanagedObjects();
    }

    /// <summary>
    /// An object that runs commands and holds variables.
    /// </summary>
    public abstract class CaoManagedProvObjectBase : CaoManagedProvBase
    {
        protected abstract object FinalExecute(string bstrCommand, object vntParam);

        public abstract object get_VariableNames(string bstrOption);

        protected abstract CaoManagedProvVariableBase CreateVariable(string name, string option);
    }

    public abstract class CaoManagedProvControllerBase : CaoManagedProvObjectBase
    {
        /// <summary>
        /// Raised with each message that the provider fires.
        /// </summary>
        public event Action<CaoManagedProvMessage> MessageFired;

        public void Connect(string name, string option)
        {
            FinalConnect(name, option);
        }

        public void Disconnect()
        {
            FinalDisconnect();
        }

        public object Execute(string command, object param)
        {
            return FinalExecute(command, param);
        }

        public CaoManagedProvVariableBase AddVariable(string name, string option)
        {
            return Add(CreateVariable(name, option), name, option);
        }

        public CaoManagedProvRobotBase AddRobot(string name, string option)
        {
            return Add(CreateRobot(name, option), name, option);
        }

        public CaoManagedProvTaskBase AddTask(string name, string option)
        {
            return Add(CreateTask(name, option), name, option);
        }

        public CaoManagedProvFileBase AddFile(string name, string option)
        {
            return Add(CreateFile(name, option), name, option);
        }

        public CaoManagedProvExtensionBase AddExtension(string name, string option)
        {
            return Add(CreateExtension(name, option), name, option);
        }

        public CaoManagedProvCommandBase AddCommand(string name, string option)
        {
            return Add(CreateCommand(name, option), name, option);
        }

        private T Add<T>(T child, string name, string option) where T : CaoManagedProvBase
        {
            child.Initialize(name, option, this);
            return child;
        }

        protected void FireOnMessage(CaoManagedProvMessage message, int option)
        {
            Action<CaoManagedProvMessage> handler = MessageFired;
            if (handler != null)
            {
                handler(message);
            }
        }

        /// <summary>
        /// Registers the type as the COM local server of the ProgId: the keys
        /// &lt;progId&gt;\CLSID and CLSID\{guid}.
        /// </summary>
        public static void RegasmRegisterLocalServer(Type type, string progId, string description)
        {
            string clsid = type.GUID.ToString("B");
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(progId + @"\CLSID"))
            {
                key.SetValue(string.Empty, clsid);
            }
            // This stub writes only the ProgId's CLSID value and the class description. A COM
            // local server also needs a LocalServer32 key under CLSID\{guid} that names its
            // executable, and this stub never creates one, so registering here alone cannot launch
            // the server.
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"CLSID\" + clsid))
            {
                key.SetValue(string.Empty, description);
            }
        }

        public static void RegasmUnregisterLocalServer(Type type)
        {
            Registry.ClassesRoot.DeleteSubKeyTree(Marshal.GenerateProgIdForType(type), false);
            Registry.ClassesRoot.DeleteSubKeyTree(@"CLSID\" + type.GUID.ToString("B"), false);
        }

        protected abstract void FinalConnect(string bstrName, string bstrOption);

        protected abstract void FinalDisconnect();

        public abstract object get_CommandNames(string bstrOption);

        public abstract object get_ExtensionNames(string bstrOption);

        public abstract object get_FileNames(string bstrOption);

        public abstract object get_RobotNames(string bstrOption);

        public abstract object get_TaskNames(string bstrOption);

        protected abstract CaoManagedProvCommandBase CreateCommand(string name, string option);

        protected abstract CaoManagedProvExtensionBase CreateExtension(string name, string option);

        protected abstract CaoManagedProvFileBase CreateFile(string name, string option);

        protected abstract CaoManagedProvRobotBase CreateRobot(string name, string option);

        protected abstract CaoManagedProvTaskBase CreateTask(string name, string option);
    }

    public abstract class CaoManagedProvVariableBase : CaoManagedProvBase
    {
        public abstract object Value { get; set; }

        public abstract int Microsecond { get; }
    }

    public abstract class CaoManagedProvCommandBase : CaoManagedProvBase
    {
        public abstract void Cancel();

        public abstract object Execute(int lOption);

        public abstract object ID { get; set; }

        public abstract object Parameters { get; set; }

        public abstract int State { get; }

        public abstract int Timeout { get; set; }
    }

    public abstract class CaoManagedProvExtensionBase : CaoManagedProvObjectBase
    {
        public abstract object ID { get; set; }
    }

    public abstract class CaoManagedProvFileBase : CaoManagedProvObjectBase
    {
        public abstract object ID { get; set; }

        public abstract void Copy(string bstrName, string bstrOption);

        public abstract object DateCreated { get; }

        public abstract object DateLastAccessed { get; }

        public abstract object DateLastModified { get; }

        public abstract void Delete(string bstrOption);

        public abstract void Move(string bstrName, string bstrOption);

        public abstract string Path { get; }

        public abstract string Run(string bstrOption);

        public abstract int Size { get; }

        public abstract string Type { get; }

        public abstract object Value { get; set; }

        public abstract object get_FileNames(string bstrOption);

        protected abstract CaoManagedProvFileBase CreateFile(string name, string option);
    }

    public abstract class CaoManagedProvRobotBase : CaoManagedProvObjectBase
    {
        public abstract object ID { get; set; }

        public abstract void Accelerate(int lAxis, float fAccel, float fDecel);

        public abstract void Change(string bstrName);

        public abstract void Chuck(string bstrOption);

        public abstract void Drive(int lNo, float fMov, string bstrOpt);

        public abstract void GoHome();

        public abstract void Halt(string bstrOption);

        public abstract void Hold(string bstrOption);

        public abstract void Move(int lComp, object vntPose, string bstrOpt);

        public abstract void Rotate(object vntRotSuf, float fDeg, object vntPivot, string bstrOpt);

        public abstract void Speed(int lAxis, float fSpeed);

        public abstract void Unchuck(string bstrOption);

        public abstract void Unhold(string bstrOption);
    }

    public abstract class CaoManagedProvTaskBase : CaoManagedProvObjectBase
    {
        public abstract object ID { get; set; }

        public abstract void Delete(string bstrOption);

        public abstract string FileName { get; }

        public abstract void Start(int lMode, string bstrOption);

        public abstract void Stop(int lMode, string bstrOption);
    }

    /// <summary>
    /// A message that the provider sends to its host.
    /// </summary>
    public class CaoManagedProvMessage
    {
        public CaoManagedProvMessage(int type, object number, DateTime time, string text, string address)
        {
            Type = type;
            Number = number;
            Text = text;
            Address = address;
        }

        public int Type { get; private set; }

        public object Number { get; private set; }

        public string Text { get; private set; }

        public string Address { get; private set; }
    }

    public static class ManagedCaoProvUtility
    {
        /// <summary>
        /// A decimal becomes a currency value; anything else passes unchanged.
        /// </summary>
        public static object ConvertDecimalToCy(object value)
        {
            return value is decimal ? new CurrencyWrapper((decimal)value) : value;
        }
    }
}
