// Stand-in for the label printer's SDK control, TEC.BCP.Windows.Components.BCPControl, and for
// the printer itself, which can't be had here. It connects to nothing: it keeps the state of the
// port and of the layout, checks the arguments, and answers with printer statuses of its own.
// A status is 7 characters: the status number ("00", ready), the status type ("1" a reply to a
// request, "2" sent by the printer by itself) and four digits of labels still to print.
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace TEC.BCP.Windows.Components
{
    public delegate void OnStatusEventHandler(string printerStatus, long result);

    public class BCPControl : IDisposable
    {
        /// <summary>The code passed with a printer status.</summary>
        public const long RESULT_PRINTER_STATUS = 0x800A044E;

        /// <summary>The stand-in's code of a call made while the port is closed.</summary>
        public const long RESULT_PORT_CLOSED = 0x1001;

        /// <summary>The stand-in's code of a call that the printer refuses.</summary>
        public const long RESULT_REFUSED = 0x1002;

        private static readonly string[] COMMANDS = { "LOAD", "SAVE", "SAVE_RESET", "SAVE_COUNTER", "SAVE_RTC", "SAVE_REEL_LENGTH" };

        private static readonly string[] COUNTER_KINDS = { "201", "202", "203", "205", "206" };

        private bool isOpen;

        private bool isLayoutLoaded;

        public string PortSetting { get; set; }

        public int RecvTimeout { get; set; }

        public string SystemPath { get; set; }

        public int UsePrinter { get; set; }

        public int GraphicType { get; set; }

        public int ControlCode { get; set; }

        public event OnStatusEventHandler OnStatus;

        public bool OpenPort(int issueMode, out long result)
        {
            isOpen = PortSetting != null && Regex.IsMatch(PortSetting, @"^TCP://[^:/]+:\d+$");
            result = isOpen ? 0 : RESULT_REFUSED;
            if (isOpen && OnStatus != null)
            {
                OnStatus(Status(2), RESULT_PRINTER_STATUS);
            }
            return isOpen;
        }

        public bool ClosePort(out long result)
        {
            bool ok = Answer(true, out result);
            isOpen = false;
            return ok;
        }

        public bool GetSendBuffCount(out int count, out long result)
        {
            count = 0;
            return Answer(true, out result);
        }

        public bool LoadLfmFile(string path, out long result)
        {
            bool ok = Answer(File.Exists(path), out result);
            isLayoutLoaded |= ok;
            return ok;
        }

        public bool LoadPCSave(int index, out long result)
        {
            return Answer(true, out result);
        }

        public bool SetPCSave(int param, out long result)
        {
            return Answer(true, out result);
        }

        public bool SetObjectDataEx(string objectName, string objectData, out long result)
        {
            return Answer(isLayoutLoaded, out result);
        }

        public bool Issue(int adjust, int cutCount, ref string status, ref long result)
        {
            return AnswerWithStatus(isLayoutLoaded && 0 <= adjust && adjust <= 8, ref status, ref result);
        }

        public bool Feed(int param, ref string status, ref long result)
        {
            return AnswerWithStatus(true, ref status, ref result);
        }

        public bool GetStatus(ref string status, ref long result)
        {
            return AnswerWithStatus(true, ref status, ref result);
        }

        public bool GetMessage(string kind, ref string message)
        {
            long result;
            if (Answer(true, out result))
            {
                message = kind == "101" ? "BCPControl stand-in 1.0" : Array.IndexOf(COUNTER_KINDS, kind) >= 0 ? "0" : null;
            }
            return message != null;
        }

        public bool SendCommand(string command, out long result)
        {
            return Answer(Array.IndexOf(COMMANDS, command.Split(',')[0]) >= 0, out result);
        }

        public bool Reset(int seconds, int param, out long result)
        {
            return Answer(0 <= param && param <= 2, out result);
        }

        public void Dispose()
        {
            isOpen = false;
        }

        private static string Status(int type)
        {
            return "00" + type + "0000";
        }

        /// <summary>
        /// A call succeeds when the port is open and the printer accepts it.
        /// </summary>
        private bool Answer(bool accepted, out long result)
        {
            bool ok = isOpen && accepted;
            result = ok ? 0 : isOpen ? RESULT_REFUSED : RESULT_PORT_CLOSED;
            return ok;
        }

        private bool AnswerWithStatus(bool accepted, ref string status, ref long result)
        {
            bool ok = Answer(accepted, out result);
            if (ok)
            {
                status = Status(1);
                result = RESULT_PRINTER_STATUS;
            }
            return ok;
        }
    }
}
