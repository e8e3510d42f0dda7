/*
 * Command object that supports no operation: initialization and both dispose hooks do nothing, and
 * every property accessor and method on it throws NotSupportedException.
 */
using System;
using ORiN2.ManagedCaoProvBase;
using System.Runtime.InteropServices;
using ORiN2.CAO.Provider.Utility;

namespace CaoProv.TEC.TPCL
{
	/// <summary>
	/// CaoManagedProvCommandBaseクラス継承
	/// </summary>
	[Serializable, ComVisible(false)]
	public class CaoManagedProvCommand : CaoManagedProvCommandBase
	{
		#region protectedメソッド
		/// <summary>
		/// Holds no state, so there is nothing to set up from the name, option or parent, and
		/// nothing to release in the two dispose overrides below.
		/// </summary>
		protected override void FinalInitialize(String bstrName, String bstrOption, CaoManagedProvBase parent)
		{
		}

		protected override void DisposeManagedObjects()
		{
		}

		protected override void DisposeUnmanagedObjects()
		{
		}

		#endregion

		#region publicプロパティ

		/// <summary>
		/// Callers must expect NotSupportedException from any of these members, including the
		/// setters of ID, Parameters and Timeout.
		/// </summary>
		public override int Attribute
		{
			get { throw new NotSupportedException(); }
		}

		public override void Cancel()
		{
			throw new NotSupportedException();
		}

		public override object Execute(int lOption)
		{
			throw new NotSupportedException();
		}

		public override string Help
		{
			get { throw new NotSupportedException(); }
		}

		public override object ID
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public override object Parameters
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public override int State
		{
			get {
				throw new NotSupportedException();
			}
		}

		public override int Timeout
		{
			get
			{
				throw new NotSupportedException();
			}
			set
			{
				throw new NotSupportedException();
			}
		}
		#endregion
	}
}
