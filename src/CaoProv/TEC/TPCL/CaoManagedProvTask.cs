/*
 * Supplies the task node of the provider tree. Its variable listing reads the controller's shared
 * static system-variable map and keeps only entries whose parent type is Task. Every variable it
 * creates is a new CaoManagedProvVariable, which later derives its parent type from this object
 * and checks its name against the same map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ORiN2.ManagedCaoProvBase;

namespace CaoProv.TEC.TPCL
{
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CaoManagedProvTask : CaoManagedProvTaskBase
    {
        public CaoManagedProvTask() : base() { }

        protected override void FinalInitialize(string bstrName, string bstrOption, CaoManagedProvBase parent)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Both dispose hooks are empty because the class holds no fields of its own to release.
        /// </summary>
        protected override void DisposeManagedObjects()
        {
        }

        protected override void DisposeUnmanagedObjects()
        {
        }

        public override int Attribute
        {
            get { throw new NotImplementedException(); }
        }

        public override void Delete(string bstrOption)
        {
            throw new NotImplementedException();
        }

        protected override object FinalExecute(string bstrCommand, object vntParam)
        {
            throw new NotImplementedException();
        }

        public override string FileName
        {
            get { throw new NotImplementedException(); }
        }

        public override string Help
        {
            get { throw new NotImplementedException(); }
        }

        public override object ID
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public override void Start(int lMode, string bstrOption)
        {
            throw new NotImplementedException();
        }

        public override void Stop(int lMode, string bstrOption)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Scans every key of the system map on each call, so the list reflects the map at call
        /// time. User variables are never included, and an empty array is returned when nothing
        /// matches.
        /// </summary>
        public override object get_VariableNames(string bstrOption)
        {
            List<string> varList = new List<string>();

            foreach (SystemVariableInfo info in CaoManagedProvController.systemVariableMap.Keys)
            {
                if (info.ParentObject == ParentObjectType.Task)
                {
                    varList.Add(info.Name);
                }
            }
            return varList.ToArray();
        }

        /// <summary>
        /// The name and option are not used to build the variable.
        /// </summary>
        protected override CaoManagedProvVariableBase CreateVariable(string name, string option)
        {
            return new CaoManagedProvVariable();
        }
    }
}
