/*
 * Connection parameter base type holding only the connection kind. Its Clone lets the parser copy
 * a default object before patching it.
 */
using System;
using System.IO.Ports;

namespace ConnOptParser
{
	/// <summary>
	/// 接続方式
	/// </summary>
	public enum ConnType
	{
		ETH,
		TCP,
		UDP,
		COM,
	}

	//############################################################################
	public class ParamConn
	{
		#region 構築, 破棄
		/// <summary>
		/// Protected, so instances come only from derived types such as the Ethernet and serial
		/// parameter classes.
		/// </summary>
		protected ParamConn()
		{

		}
		#endregion
		/////////////////////////////////////////////////////////////////////////


		#region プロパティ
		public ConnType Type
		{
			get;
			set;
		}
		#endregion
		/////////////////////////////////////////////////////////////////////////

		public virtual ParamConn Clone()
		{
			// MemberwiseClone keeps the runtime type and copies fields shallowly, so the parser's
			// cast to the derived type still succeeds on the copy.
			return MemberwiseClone() as ParamConn;
		}
	}
	//############################################################################

}
