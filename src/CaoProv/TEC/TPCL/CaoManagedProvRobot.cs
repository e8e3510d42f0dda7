/*
 * Robot object whose motion, gripping, halting and execute members all throw
 * NotSupportedException, as does its initialization hook. Only two members do real work. One lists
 * the names of system variables tagged as belonging to a robot, read from the static map on
 * CaoManagedProvController. The other builds variable objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using System.Runtime.InteropServices;
using ORiN2.CAO.Provider.Utility;
using ConnOptParser;
using ORiN2.ManagedCaoProvBase;
using CaoProv.TEC.TPCL.Properties;

namespace CaoProv.TEC.TPCL
{
	#region コントローラークラス
	/// <summary>
	/// CaoManagedProvRobotBase継承
	/// </summary>
	[Serializable, ComVisible(false)]
	public class CaoManagedProvRobot : CaoManagedProvRobotBase
	{
		#region コンストラクタ
		/// <summary>
		/// CaoManagedProvRobotコンストラクタ
		/// </summary>
		public CaoManagedProvRobot()
			: base()
		{
		}
		#endregion

		#region protectedメソッド
		/// <summary>
		/// コントローラフィールド初期化
		/// </summary>
		/// <param name="bstrName">ComputerNameに設定された名称</param>
		/// <param name="bstrOption">FieldConstructMethodValueに設定されたオプション文字列</param>
		/// <param name="parent">Parentを持たないのでnullがセットされる</param>
		protected override void FinalInitialize(String bstrName, String bstrOption, CaoManagedProvBase parent)
		{
			// Initialization itself is unsupported, so any path that reaches this override ends in
			// NotSupportedException, whatever name, option or parent is passed.
			throw new NotSupportedException();
		}

		protected override void DisposeManagedObjects()
		{
		}

		protected override void DisposeUnmanagedObjects()
		{
		}
		#endregion

		#region publicメソッド
		public override void Accelerate(Int32 lAxis, Single fAccel, Single fDecel)
		{
			throw new NotSupportedException();
		}

		public override int Attribute
		{
			get { throw new NotSupportedException(); }
		}

		public override void Change(string bstrName)
		{
			throw new NotSupportedException();
		}

		public override void Chuck(string bstrOption)
		{
			throw new NotSupportedException();
		}

		public override void Drive(Int32 lNo, Single fMov, string bstrOpt)
		{
			throw new NotSupportedException();
		}

		protected override object FinalExecute(string bstrCommand, object vntParam)
		{
			throw new NotSupportedException();
		}

		public override void GoHome()
		{
			throw new NotSupportedException();
		}

		public override void Halt(string bstrOption)
		{
			throw new NotSupportedException();
		}

		public override string Help
		{
			get { throw new NotSupportedException(); }
		}

		public override void Hold(string bstrOption)
		{
			throw new NotSupportedException();
		}

		public override object ID
		{
			get { throw new NotSupportedException(); }
			set { throw new NotSupportedException(); }
		}

		public override void Move(Int32 lComp, object vntPose, string bstrOpt)
		{
			throw new NotSupportedException();
		}

		public override void Rotate(object vntRotSuf, Single fDeg, object vntPivot, string bstrOpt)
		{
			throw new NotSupportedException();
		}

		public override void Speed(Int32 lAxis, Single fSpeed)
		{
			throw new NotSupportedException();
		}

		public override void Unchuck(string bstrOption)
		{
			throw new NotSupportedException();
		}

		public override void Unhold(string bstrOption)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// The option string is ignored; the result is built only from the shared controller map.
		/// </summary>
		public override object get_VariableNames(string bstrOption)
		{
			List<String> lst = new List<String>();
			// Iterates the keys of the map, not its values, because each key carries both the
			// variable's name and the object type it belongs to.
			foreach (var item in CaoManagedProvController.systemVariableMap.Keys)
			{
				// Keeps only entries whose ParentObject is Robot, so controller-level entries in
				// the same map are left out of this list.
				if (item.ParentObject == ParentObjectType.Robot)
				{
					lst.Add(item.Name);
				}
			}
			// Returns a string array rather than the list, and an empty array when no key is
			// tagged Robot.
			return lst.ToArray();
		}

		/// <summary>
		/// Ignores both the name and the option and always returns a fresh CaoManagedProvVariable,
		/// so any differences between variables must come from elsewhere.
		/// </summary>
		protected override CaoManagedProvVariableBase CreateVariable(string name, string option)
		{
			return new CaoManagedProvVariable();
		}
		#endregion
	}
	#endregion
}
