/*
 * Holds serial-port connection settings and renders them as a colon-separated option string. The
 * constructor fills in defaults, the properties can be changed afterwards, and ToString turns the
 * current values into text, mapping each enum to a short code.
 */
using System;
using System.IO.Ports;

namespace ConnOptParser
{
    public class ParamConnCom : ParamConn
    {
        /// <summary>
        /// Defaults are port 0, 9600 baud, odd parity, 8 data bits, one stop bit and no flow
        /// control, with Type fixed to COM.
        /// </summary>
        public ParamConnCom() {
            this.Type = ConnType.COM;
            this.PortNo = 0;
            this.BaudRate =  9600;
            this.Parity = Parity.Odd;
            this.DataBits = 8;
            this.StopBits = StopBits.One;
            this.Flow = Handshake.None;
        }

        /// <summary>
        /// 調査対象ポート番号
        /// </summary>
        public int PortNo
        {
            get;
            set;
        }
        /// <summary>
        /// ボーレート
        /// </summary>
        public int BaudRate
        {
            get;
            set;
        }
        /// <summary>
        /// パリティ
        /// </summary>
        public Parity Parity
        {
            get;
            set;
        }
        /// <summary>
        /// データビット長
        /// </summary>
        public int DataBits
        {
            get;
            set;
        }
        /// <summary>
        /// ストップビット長
        /// </summary>
        public StopBits StopBits
        {
            get;
            set;
        }

        /// <summary>
        /// フロー制御方式
        /// </summary>
        public Handshake Flow
        {
            get;
            set;
        }
        /// <summary>
        /// 文字列化
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string parityString;
            // Parity.None falls to the default branch and is written as "N", like any value
            // outside the four named cases.
            switch (this.Parity)
            {
                case Parity.Odd: parityString = "O"; break;
                case Parity.Even: parityString = "E"; break;
                case Parity.Mark: parityString = "M"; break;
                case Parity.Space: parityString = "S"; break;
                default: parityString = "N"; break;
            }
            string stopBitString;
            // StopBits.None and any other value outside the three named cases are written as "0".
            switch (this.StopBits)
            {
                case StopBits.One: stopBitString = "1"; break;
                case StopBits.OnePointFive: stopBitString = "1.5"; break;
                case StopBits.Two: stopBitString = "2"; break;
                default: stopBitString = "0"; break;
            }
            // Flow is written as its numeric Handshake value. With the constructor defaults the
            // result is "Conn=COM:0:9600:O:8:1:0". Setting Parity to Even and Flow to
            // RequestToSend ends the string in ":E:8:1:2".
            return string.Format("Conn={0}:{1}:{2}:{3}:{4}:{5}:{6}", (Type.ToString()), PortNo, BaudRate, parityString, DataBits, stopBitString, (int)Flow);
        }
    }
}
