/*
 * Holds the Ethernet connection settings for a ParamConn: destination and source addresses and
 * ports. Defaults are loopback, IPAddress.None and port 30040, and ToString turns the settings
 * back into "Conn=" option text.
 */
using System;
using System.Net;

namespace ConnOptParser
{
    public class ParamConnEth : ParamConn
    {
        public ParamConnEth()
        {
            Type = ConnType.ETH;

            DestIP = IPAddress.Loopback;
            DestPort = 30040;

            SrcIP = IPAddress.None;
            SrcPort = 30040;
        }

        /// <summary>
        /// 接続先IPアドレスを取得/設定します。
        /// </summary>
        public IPAddress DestIP { get; set; }     

        /// <summary>
        /// 接続先ポート番号を取得/設定します。
        /// </summary>
        public int DestPort { get; set; }           

        /// <summary>
        /// 接続元IPアドレスを取得/設定します。
        /// </summary>
        public IPAddress SrcIP { get; set; }

        /// <summary>
        /// 接続元ポート番号を取得/設定します。
        /// </summary>
        public int SrcPort { get; set; }
        
        public override string ToString()
        {
            if ((Type == ConnType.ETH) || (Type == ConnType.TCP))
            {
                return string.Format("Conn={0}:{1}:{2}:{3}:{4}", 
                    Type.ToString(),
                    DestIP == null ? "null" : DestIP.ToString(),
                    DestPort,
                    SrcIP == null ? "null" : SrcIP.ToString(),
                    SrcPort);
            }
            else
            {
                return string.Format("Conn={0}:{1}:{2}", Type.ToString(), 
                    DestIP == null ? "null" : DestIP.ToString(),
                    DestPort);
            }
        }
    }
}
