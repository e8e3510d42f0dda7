/*
 * Turns a connection option string into a serial or Ethernet parameter object, optionally starting
 * from a copy of a default object. GetConnectOption walks a fixed set of keys in order: Conn,
 * Server, COM, Port, MyIP, MyPort, UDP. The first three are each rewritten to a typed prefix and
 * parsed by ParseConnOption against two case-insensitive regexes. Each parse reports the settings
 * it has claimed in a bit mask. GetConnectOption accumulates these bits and raises a COM error
 * HRESULT whenever a key claims a bit that is already set. The remaining keys patch single fields
 * on the Ethernet result.
 */
using System;
using System.IO.Ports;
using System.Text.RegularExpressions;
using System.Net;
using ORiN2.CAO.Provider.Utility;
using System.Runtime.InteropServices;

namespace ConnOptParser
{
	//############################################################################
	/// <summary>
	/// コネクションオプション解析クラス
	/// </summary>
	/// <remarks>
	/// Providerのinit()第２引数に相当する値を解析する
	/// ２種の接続方法 : COM, Ethernet
	/// </remarks>
	/// <example>
	/// ◇ポート番号のみ記述する場合
	/// 　ポート番号のみを記述した場合はシリアルCOM接続を用いる
	///   以下の例では、ポート番号3、ボーレート57600bps, パリティBit無し, データBitは８Bit, StpponBit１。 
	///     ① ＞SetOption "Conn=COM:3:57600:n:8:1", 0
	///     
	/// ◇Ethernet接続
	/// 以下の例では、IPアドレス 192.168.0.1、ポート25000でEthernet Tcpクライアントを利用して接続する
	///     ② ＞SetOption "Conn=tcp:192.168.0.1:25000", 0
	///     ③ ＞SetOption "Conn=Srv:192.168.0.1:25000", 0
	/// 同様に、UDP接続では以下のようになる
	///     ④ ＞SetOption "Conn=udp:192.168.0.1:25000", 0
	///     
	/// ローカルＩＰアドレスやポート番号を指定するには、以下の例のように記述する
	/// 　④と同じEthernet Tcpクライアントを利用する場合でも、以下のように記述すれば正しく動作する
	///     ⑤ ＞SetOption "Conn=tcp:192.168.0.1:25000:192.168.0.2:4963", 0
	/// 　 ④と同じUDP通信を利用する場合でも、以下のように記述すれば正しく動作する
	///     ⑥ ＞SetOption "Conn=udp:192.168.0.1:25000:192.168.0.2:4963", 0
	/// 
	/// ローカルＩＰ（送信側）であるパソコン上に複数のLANアダプターがある場合などには、ローカルＩＰアドレスやポート番号 を指定する必要がある。
	/// ローカルＩＰを指定して、LANアダプター等を指定する
	///     ⑦ ＞SetOption "Conn=tcp:192.168.0.1:25000:192.168.0.2", 0
	///     
	/// ◇キーと値で指定する場合
	/// GetParamメソッドの引数に記述するオプションキー一覧
	///  Conn=<*>,  Server=<*>,  Port=<*>, COM=<*>, UDP=true|false, MyIP=<ローカルＩＰ>, MyPort=<ローカルポート>
	///  なお、COMのパラメータを変更する場合、GetParam実行前にParamConnCom型のパラメータをGetParam対象のRobotnstance..ConstructParamに登録しておくこと。
	///  
	/// ◇記述例
	///   ①と同じCOM接続
	///     ＞SetOption "Conn=COM:3:57600:n:8:1", 0
	///     ⑧ ＞SetOption "Conn=default:Now", 0 ＞COM:COM2とする
	///     ⑨ ＞SetOption "Conn=", "0" ＞デフォルト値として解釈
	///     
	///   ②, ③と同じEthernet接続
	///     ＞SetOption "Conn=tcp:192.168.0.1:25000", 0
	///     ⑩ ＞SetOption "Server=192.168.0.1, Port=25000", 0
	///     
	///   ④と同じEthernet接続
	///     ＞SetOption "Conn=udp:192.168.0.1:25000", 0
	///     ⑪ ＞SetOption "Server=192.168.0.1, Port=25000, UDP=true", 0
	///     ⑫ ＞SetOption "Conn=udp::", "4000:0" ＞すでに建始されている場合はポート番号とpcIndex値のみを更新
	/// </example>
	public static class ConnOptParser
	{
		#region フィールド.定数

		/// <summary>
		/// ユーザー設定不可能なエラー値
		/// </summary>
		private static readonly int HRES_NONE_OPTION = unchecked((int)0x80000907);

		/// <summary>
		/// 重複パラメータ指定エラー値
		/// </summary>
		private static readonly int HRES_OVERLOADING_OPTION = unchecked((int)0x80000906);

		/// <summary>
		/// IP正規表現文字列
		/// </summary>
		private static readonly string STR_REGEX_IP = @"(\d{1,3})\.(\d{1,3})\.(\d{1,3})\.(\d{1,3})";

		/// <summary>
		/// 数値正規表現文字列
		/// </summary>
		private static readonly string STR_REGEX_NUM = @"\d+";

		/// <summary>
		/// 浮動小数点正規表現文字列
		/// </summary>
		private static readonly string STR_REGEX_FLOAT = @"([1-9]\d*|0)(\.\d+)?";

		/// <summary>
		/// Ethernet接続解析正規表現文字列
		/// </summary>
		private static readonly string STR_REGEX_ETH = string.Format(@"^(?<Type>eth|tcp|udp):(?<DstAddr>{0})(:(?<DstPort>{1})(:(?<SrcAddr>{0})(:(?<SrcPort>{1}))?)?)?$",
			STR_REGEX_IP, STR_REGEX_NUM);

		/// <summary>
		/// COM接続解析正規表現文字列
		/// </summary>
		private static readonly string STR_REGEX_COM = string.Format(@"^com:(?<Port>{0})(:(?<BaudRate>{0})(:(?<Parity>n|o|e|m|s):(?<DataBits>[4-8]):(?<StopBits>{1})(:(?<Flow>[0-3]))?)?)?$",
			STR_REGEX_NUM, STR_REGEX_FLOAT);

		/// <summary>
		/// オプション値キー名 : コネクション設定
		/// </summary>
		private static string OPTION_KEY_CONN = "Conn";

		/// <summary>
		/// オプション値キー名 : COM接続の場合の設定
		/// </summary>
		private static string OPTION_KEY_COM = "COM";

		/// <summary>
		/// オプション値キー名 : Ethernet接続の場合の設定 : 相手先IP
		/// </summary>
		private static string OPTION_KEY_SERVER = "Server";

		/// <summary>
		/// オプション値キー名 : Ethernet接続の場合の設定 : 相手先ポート番号
		/// </summary>
		private static string OPTION_KEY_PORT = "Port";

		/// <summary>
		/// オプション値キー名 : Ethernet接続の場合の設定 : 自PC(ローカル)となるIP
		/// </summary>
		private static string OPTION_KEY_MYIP = "MyIP";

		/// <summary>
		/// オプション値キー名 : Ethernet接続の場合の設定 : 自PC(ローカル)となるポート番号
		/// </summary>
		private static string OPTION_KEY_MYPORT = "MyPort";

		/// <summary>
		/// オプション値キー名 : Ethernet接続の場合の設定 : UDPを用いて接続するか指定
		/// </summary>
		private static string OPTION_KEY_UDP = "UDP";

		/// <summary>
		/// Ethernet接続解析用正規表現
		/// </summary>
		private static readonly Regex REGEX_ETH = new Regex(STR_REGEX_ETH, RegexOptions.IgnoreCase);

		/// <summary>
		/// CO接続解析用正規表現
		/// </summary>
		private static readonly Regex REGEX_COM = new Regex(STR_REGEX_COM, RegexOptions.IgnoreCase);

		/// <summary>
		/// 接続方式設定要求フラグ
		/// </summary>
		private static uint PARAM_TYPE = 0x80000000;

		/// <summary>
		/// COMパラメータ設定フラグMask
		/// </summary>
		private static readonly uint PARAM_COM_MASK = 0xFF;

		/// <summary>
		/// COMポート番号設定フラグ
		/// </summary>
		private static readonly uint PARAM_COM_COMPORT = 0x01;

		/// <summary>
		/// COMボーレート設定フラグ
		/// </summary>
		private static readonly uint PARAM_COM_BAUDRATE = 0x02;

		/// <summary>
		/// COMパリティ設定フラグ
		/// </summary>
		private static readonly uint PARAM_COM_PARITY = 0x04;

		/// <summary>
		/// COMデータビット長設定フラグ
		/// </summary>
		private static readonly uint PARAM_COM_DATABIT = 0x08;

		/// <summary>
		/// ストップビット長設定フラグ
		/// </summary>
		private static readonly uint PARAM_COM_STOPBIT = 0x10;

		/// <summary>
		/// フロー制御設定フラグ
		/// </summary>
		private static readonly uint PARAM_COM_FLOW = 0x20;

		/// <summary>
		/// Ethernetパラメータ設定フラグ
		/// </summary>
		private static readonly uint PARAM_ETH_MASK = 0xFF00;

		/// <summary>
		/// 相手先IPアドレス設定フラグ
		/// </summary>
		private static readonly uint PARAM_ETH_DESTIP = 0x0100;

		/// <summary>
		/// 相手先ポート番号設定フラグ
		/// </summary>
		private static readonly uint PARAM_ETH_DESTPORT = 0x0200;

		/// <summary>
		/// 自PC(ローカル)IPアドレス設定フラグ
		/// </summary>
		private static readonly uint PARAM_ETH_SRCIP = 0x0400;

		/// <summary>
		/// 自PC(ローカル)ポート番号設定フラグ
		/// </summary>
		private static readonly uint PARAM_ETH_SRCPORT = 0x0800;

		/// <summary>
		/// 予約語 : Eth
		/// </summary>
		private const string LSTR_ETH = "eth";

		/// <summary>
		/// 予約語 : Tcp
		/// </summary>
		private const string LSTR_TCP = "tcp";

		/// <summary>
		/// 予約語 : Udp
		/// </summary>
		private const string LSTR_UDP = "udp";

		/// <summary>
		/// 予約語 : COM
		/// </summary>
		private const string LSTR_COM = "com";

		#endregion
		/////////////////////////////////////////////////////////////////////////

		#region メソッド
		/// <summary>
		/// コネクションオプション文字列解析
		/// </summary>
		/// <remarks>
		/// realCORE IS初期化部文字列（デフォルトパラメータ）を解析して得られたパラメータに対して、
		/// さらにInit()第2引数相当の値（追加パラメータ）を解析して、ロボット接続インスタンス化に必要となるパラメータを得る<br />
		/// 
		/// Init()第２引数（抜粋）<br />
		/// - Conn = [type:]Addr, [Port]<br />
		/// - Server = <相手先IP><br />
		/// - Port = <ポート番号><br />
		/// - COM = (ポート番号) ※ ボーレート、パリティ、データビット、ストップビット、フロー制御は変更しない<br />
		/// - MyIP = <PCとして動作するIP><br />
		/// - MyPort = <PCとして動作するポート番号><br />
		/// - UDP = <true | false ※デフォルト False><br />
		/// </remarks>
		public static ParamConn GetConnectOption(OptionStringParser parser, ParamConn defParam = null)
		{
			// Only a null parser is rejected here; an empty option set falls through to the
			// required-target check and fails there.
			if (parser == null)
			{
				throw new ArgumentException();
			}

			// Holds the union of claimed flags. Bits 0x01–0x20 are serial fields, 0x0100–0x0800
			// are Ethernet fields, and 0x80000000 is the connection type.
			UInt32 spec = 0;
			ParamConn result = null;
			UInt32 opt;
			// Conn, Server and COM each build a fresh result from defParam. Because each
			// successful parse claims the destination IP and COM port bits, at most one of the
			// three can be present without the duplicate error.
			if (parser.ContainsKey(OPTION_KEY_CONN))
			{
				opt = 0;
				result = ParseConnOption(parser.GetOption(OPTION_KEY_CONN), ref opt, defParam);
				if ((spec & opt) != 0)
				{
					Marshal.ThrowExceptionForHR(HRES_OVERLOADING_OPTION);
				}
				spec |= opt;
			}

			if (parser.ContainsKey(OPTION_KEY_SERVER))
			{
				opt = 0;
				string strParse = string.Format("{0}:{1}", LSTR_ETH, parser.GetOption(OPTION_KEY_SERVER));
				result = ParseConnOption(strParse, ref opt, defParam);
				if ((spec & opt) != 0)
				{
					Marshal.ThrowExceptionForHR(HRES_OVERLOADING_OPTION);
				}
				spec |= opt;
			}

			if (parser.ContainsKey(OPTION_KEY_COM))
			{
				opt = 0;
				// The COM value is treated as a port number string, for example "COM=3" becomes
				// "com:3". The parse also claims all Ethernet bits, so a Conn or Server key
				// alongside it is rejected.
				string strParse = string.Format("{0}:{1}", LSTR_COM, parser.GetOption(OPTION_KEY_COM));
				result = ParseConnOption(strParse, ref opt, defParam);
				if ((spec & opt) != 0)
				{
					Marshal.ThrowExceptionForHR(HRES_OVERLOADING_OPTION);
				}
				spec |= opt;
			}

			// Both parse branches set both of these bits, the Ethernet one by masking all serial
			// bits and the serial one by masking all Ethernet bits. Testing them together
			// therefore asks whether any connection target has been chosen yet.
			uint needFlag = PARAM_COM_COMPORT | PARAM_ETH_DESTIP;
			if (parser.ContainsKey(OPTION_KEY_PORT))
			{
				// With no target chosen yet, Port is read as a serial port: "Port=3" alone is
				// parsed as "com:3" and yields a COM parameter with PortNo 3.
				if ((spec & needFlag) != needFlag)
				{
					opt = 0;
					string strParse = string.Format("{0}:{1}", LSTR_COM, parser.GetOption(OPTION_KEY_PORT));
					result = ParseConnOption(strParse, ref opt, defParam);
					if ((spec & opt)!=0)
					{
						Marshal.ThrowExceptionForHR(HRES_OVERLOADING_OPTION);
					}
					spec |= opt;
				}
				else
				{
					if ((spec & PARAM_ETH_DESTPORT) != 0)
					{
						Marshal.ThrowExceptionForHR(HRES_OVERLOADING_OPTION);
					}

					// Only an Ethernet result can take a destination port; any other type is
					// reported as an option that cannot be set.
					ParamConnEth param = result as ParamConnEth;
					if (param == null)
					{
						Marshal.ThrowExceptionForHR(HRES_NONE_OPTION);
					}

					string portStr = parser.GetOption(OPTION_KEY_PORT);
					if (string.IsNullOrEmpty(portStr))
					{
						throw new ArgumentException();
					}

					int portNo;
					if (int.TryParse(portStr, out portNo) == false)
					{
						throw new ArgumentException();
					}
					// int.TryParse accepts a leading minus sign, so negative numbers are rejected
					// separately; no upper bound is checked.
					if (portNo < 0)
					{
						throw new OverflowException();
					}
					param.DestPort = portNo;
					result = param;

					spec |= PARAM_ETH_DESTPORT;
				}
			}

			// Reached with no Conn, Server, COM or Port key, or when all of them failed to claim a
			// target. The result is the "option not settable" HRESULT rather than a null return.
			if ((spec & needFlag) != needFlag)
			{
				Marshal.ThrowExceptionForHR(HRES_NONE_OPTION);
			}

			// A COM target already holds this bit through the Ethernet mask, so MyIP after a
			// serial connection fails as a duplicate.
			if (parser.ContainsKey(OPTION_KEY_MYIP))
			{
				if ((spec & PARAM_ETH_SRCIP) != 0)
				{
					Marshal.ThrowExceptionForHR(HRES_OVERLOADING_OPTION);
				}

				ParamConnEth param = result as ParamConnEth;
				if (param == null)
				{
					Marshal.ThrowExceptionForHR(HRES_NONE_OPTION);
				}

				string ipStr = parser.GetOption(OPTION_KEY_MYIP);
				IPAddress srcIp;
				if (IPAddress.TryParse(ipStr, out srcIp) == false)
				{
					throw new ArgumentException();
				}
				param.SrcIP = srcIp;
				result = param;

				spec |= PARAM_ETH_SRCIP;
			}

			// Same rules as MyIP: rejected after a COM target or an explicit source port in Conn,
			// and negative values raise OverflowException.
			if (parser.ContainsKey(OPTION_KEY_MYPORT))
			{
				if ((spec & PARAM_ETH_SRCPORT) != 0)
				{
					Marshal.ThrowExceptionForHR(HRES_OVERLOADING_OPTION);
				}

				ParamConnEth param = result as ParamConnEth;
				if (param == null)
				{
					Marshal.ThrowExceptionForHR(HRES_NONE_OPTION);
				}

				string portStr = parser.GetOption(OPTION_KEY_MYPORT);
				int portNo;
				if (int.TryParse(portStr, out portNo) == false)
				{
					throw new ArgumentException();
				}
				if (portNo < 0)
				{
					throw new OverflowException();
				}
				param.SrcPort = portNo;
				result = param;

				spec |= PARAM_ETH_SRCPORT;
			}

			if (parser.ContainsKey(OPTION_KEY_UDP))
			{
				if ((spec & PARAM_TYPE) != 0)
				{
					Marshal.ThrowExceptionForHR(HRES_OVERLOADING_OPTION);
				}

				ParamConnEth param = result as ParamConnEth;
				if (param == null)
				{
					Marshal.ThrowExceptionForHR(HRES_NONE_OPTION);
				}

				string udpStr = parser.GetOption(OPTION_KEY_UDP);
				Boolean isUDP;
				// Boolean.TryParse accepts "true" or "false" in any letter case and nothing else,
				// so "1" or "yes" throws ArgumentException.
				if (Boolean.TryParse(udpStr, out isUDP) == false)
				{
					throw new ArgumentException();
				}
				param.Type = isUDP ? ConnType.UDP : ConnType.TCP;
				result = param;

				spec |= PARAM_TYPE;
			}
			return result;
		}

		/// <summary>
		/// コネクションオプション文字列解析
		/// </summary>
		/// <remarks>
		/// realCORE IS初期化部文字列（デフォルトパラメータ）を解析して得られたパラメータに対して、
		/// さらにInit()第2引数相当の値（追加パラメータ）を解析して、ロボット接続インスタンス化に必要となるパラメータを得る<br />
		/// 
		/// Init()第２引数（抜粋）<br />
		/// - Conn = [type:]Addr, [Port]<br />
		/// - Server = <相手先IP><br />
		/// - Port = <ポート番号><br />
		/// - COM = (ポート番号) ※ ボーレート、パリティ、データビット、ストップビット、フロー制御は変更しない<br />
		/// - MyIP = <PCとして動作するIP><br />
		/// - MyPort = <PCとして動作するポート番号><br />
		/// - UDP = <true | false ※デフォルト False><br />
		/// </remarks>
		public static ParamConn GetConnectOption(String bstrSource, ParamConn defParam = null)
		{
			// Convenience overload that builds the key/value parser from the raw string and then
			// applies the same key order and duplicate rules.
			OptionStringParser parser = new OptionStringParser(bstrSource);

			return GetConnectOption(parser, defParam);
		}

		/// <summary>
		/// オプション文字列解析
		/// </summary>
		/// <remarks>
		/// 文字列を解析して、接続に利用するパラメータを格納したParamConnクラスのインスタンスを返す。<br />
		/// 格納結果は、フラグに反映される。
		/// </remarks>
		/// <param name="strOpt">オプション文字列</param>
		/// <param name="flag">解析結果データ格納パラメータ</param>
		/// <param name="defParam">格納結果データ</param>
		/// <returns>解析結果データ</returns>
		private static ParamConn ParseConnOption(string strOpt, ref UInt32 flag, ParamConn defParam = null)
		{
			// Callers pass the prefixed key value; an empty Conn value reaches here and is
			// rejected.
			if (string.IsNullOrEmpty(strOpt))
			{
				throw new	ArgumentException();
			}

			string pars = strOpt.Trim();
			
			// The Ethernet pattern is tried first. Its prefix must be eth, tcp or udp, so a "com:"
			// string can only match the serial pattern further down.
			Match match = REGEX_ETH.Match(pars);
			if (match.Success)
			{
				// Claims every serial bit, so that any later key that would produce a COM setting
				// collides with this Ethernet choice.
				flag |= PARAM_COM_MASK;
				ParamConnEth tmp;
				if (defParam == null)
				{
					tmp =  new ParamConnEth();
				}
				else
				{
					// MemberwiseClone copies the default, so the caller's default object is not
					// modified. If the default is a serial parameter the cast yields null, and the
					// check below then starts from a new Ethernet parameter.
					tmp = defParam.Clone() as ParamConnEth;
				}
				if (tmp == null)
				{
					tmp = new ParamConnEth();
				}
				// The regex matches case-insensitively, so the captured prefix is lowered before
				// comparison with the lowercase reserved words.
				string typeStr = match.Groups["Type"].Value.ToLower();
				switch (typeStr)
				{
					case LSTR_ETH:
						// Plain "eth" sets the type without claiming the type bit, which leaves
						// room for a later UDP key to choose TCP or UDP.
						tmp.Type = ConnType.ETH;
						break;
					case LSTR_TCP:
						tmp.Type = ConnType.TCP;
						flag |= PARAM_TYPE;
						break;
					case LSTR_UDP:
						tmp.Type = ConnType.UDP;
						flag |= PARAM_TYPE;
						break;
					default:
						throw new ArgumentException();
				}

				string addrStr = match.Groups["DstAddr"].Value;
				IPAddress dstIp;
				if (IPAddress.TryParse(addrStr, out dstIp) == false)
				{
					throw new ArgumentException();
				}
				tmp.DestIP = dstIp;
				flag |= PARAM_ETH_DESTIP;

				// The destination port, source address and source port are optional and nested.
				// Empty groups leave the cloned default values in place and claim no bits.
				string portStr = match.Groups["DstPort"].Value;
				if (string.IsNullOrEmpty(portStr) == false)
				{
					int portNo;
					if (Int32.TryParse(portStr, out portNo) == false)
					{
						throw new AggregateException();
					}
					tmp.DestPort = portNo;
					flag |= PARAM_ETH_DESTPORT;
				}
				
				string myIPStr = match.Groups["SrcAddr"].Value;
				if (string.IsNullOrEmpty(myIPStr) == false)
				{
					IPAddress srcIp;
					if (IPAddress.TryParse(myIPStr, out srcIp) == false)
					{
						throw new ArgumentException();
					}
					tmp.SrcIP = srcIp;
					flag |= PARAM_ETH_SRCIP;
				}

				string myPortStr = match.Groups["SrcPort"].Value;
				if (string.IsNullOrEmpty(myPortStr) == false)
				{
					int portNo;
					if (Int32.TryParse(myPortStr, out portNo) == false)
					{
						throw new AggregateException();
					}
					tmp.SrcPort = portNo;
					flag |= PARAM_ETH_SRCPORT;
				}

				return tmp;
			}

			// Serial form is com:Port, optionally followed by :Baud. Parity, data bits and stop
			// bits must then appear together, and flow control may follow them.
			match = REGEX_COM.Match(pars);
			if (match.Success)
			{
				// Claims all Ethernet bits and the type bit, so Server, Port-as-destination, MyIP,
				// MyPort and UDP keys all collide with a serial choice.
				flag |= PARAM_ETH_MASK;
				flag |= PARAM_TYPE;
				ParamConnCom tmp;
				if (defParam == null)
				{
					tmp = new ParamConnCom();
				}
				else
				{
					tmp = defParam.Clone() as ParamConnCom;
				}
				if (tmp == null)
				{
					tmp = new ParamConnCom();
				}
				
				// The type is forced to COM even when the cloned default held another value.
				tmp.Type = ConnType.COM;

				// 必須項目
				// ポート番号指定
				string portStr = match.Groups["Port"].Value;
				if (string.IsNullOrEmpty(portStr))
				{
					throw new ArgumentException();
				}

				int portNo;
				if (int.TryParse(portStr, out portNo) == false)
				{
					throw new ArgumentException();
				}
				// Example: "COM:3:57600:n:8:1" gives PortNo 3, BaudRate 57600, Parity None,
				// DataBits 8 and StopBits One. The flags set are 0x80000000, 0xFF00 and 0x1F.
				tmp.PortNo = portNo;
				flag |= PARAM_COM_COMPORT;

				// 以下は、オプション項目
				
				// ボーレート指定
				string baudStr = match.Groups["BaudRate"].Value;
				if (string.IsNullOrEmpty(baudStr) == false)
				{
					int baud;
					if (int.TryParse(baudStr, out baud) == false)
					{
						throw new AggregateException();
					}
					tmp.BaudRate = baud;
					flag |= PARAM_COM_BAUDRATE;
				}

				// パリティ指定
				string parityStr = match.Groups["Parity"].Value;
				if (string.IsNullOrEmpty(parityStr)==false)
				{
					// The regex already limits the letter to n, o, e, m or s in either case, so
					// the default branch is reached only if the pattern and this switch disagree.
					switch(parityStr.ToLower())
					{
						case "n": tmp.Parity = Parity.None; break;
						case "o": tmp.Parity = Parity.Odd; break;
						case "e": tmp.Parity = Parity.Even; break;
						case "m": tmp.Parity = Parity.Mark; break;
						case "s": tmp.Parity = Parity.Space; break;
						default: throw new ArgumentException();
					}
					flag |= PARAM_COM_PARITY;	
				}

				// データビット指定
				string dataBitStr = match.Groups["DataBits"].Value;
				if (string.IsNullOrEmpty(dataBitStr) == false)
				{
					int dataBit;
					if(int.TryParse(dataBitStr,out dataBit) == false)
					{
						throw new AggregateException();
					}
					tmp.DataBits = dataBit;
					flag |= PARAM_COM_DATABIT;
				}
				
				// ストップビット指定
				string stopBitStr = match.Groups["StopBits"].Value;
				if (string.IsNullOrEmpty(stopBitStr) == false)
				{
					double stopBit;
					if (double.TryParse(stopBitStr, out stopBit) == false)
					{
						throw new AggregateException();
					}
					// The stop-bits group accepts any decimal number, but only exactly 1, 1.5 and
					// 2 map to a StopBits value; for example 3 or 0.5 throws ArgumentException.
					if (stopBit == 1.0)
					{
						tmp.StopBits = StopBits.One;
					}
					else if (stopBit == 1.5)
					{
						tmp.StopBits = StopBits.OnePointFive;
					}
					else if(stopBit == 2.0)
					{
						tmp.StopBits = StopBits.Two;
					}
					else 
					{
						throw new ArgumentException();
					}
					flag |= PARAM_COM_STOPBIT;
				}
				
				string flowStr = match.Groups["Flow"].Value;
				if (string.IsNullOrEmpty(flowStr) == false)
				{
					int num;
					if(int.TryParse(flowStr, out num) == false)
					{
						throw new AggregateException();
					}
					// The regex limits the digit to 0–3. These values are the numeric values of
					// Handshake None, XOnXOff, RequestToSend and RequestToSendXOnXOff.
					tmp.Flow = (Handshake)num;
					flag |= PARAM_COM_FLOW;
				}
				return tmp;
			}
			// A string matching neither pattern, such as "Conn=default:Now", is rejected here.
			throw new ArgumentException();
		}
		#endregion
		}
	//############################################################################
}
