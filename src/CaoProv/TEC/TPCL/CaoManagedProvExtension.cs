/*
 * Provides the extension node of the provider tree. Its behaviour lives in two overrides: the
 * variable-name listing and the variable factory. The listing reads the controller's shared static
 * system-variable map and keeps the entries whose parent type is Extension. Each variable created
 * here is a new CaoManagedProvVariable, which later works out its parent type from this object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ORiN2.ManagedCaoProvBase;

namespace CaoProv.TEC.TPCL
{
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CaoManagedProvExtension : CaoManagedProvExtensionBase
    {
        public CaoManagedProvExtension() : base() { }

        protected override void FinalInitialize(string bstrName, string bstrOption, CaoManagedProvBase parent)
        {
            throw new NotImplementedException();
        }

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

        protected override object FinalExecute(string bstrCommand, object vntParam)
        {
            throw new NotImplementedException();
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

        /// <summary>
        /// Walks every key of the shared system-variable map and keeps the names whose parent type
        /// is Extension. User variables are never listed, and an empty array comes back when no key
        /// matches.
        /// </summary>
        public override object get_VariableNames(string bstrOption)
        {
            List<string> varList = new List<string>();

            foreach (SystemVariableInfo info in CaoManagedProvController.systemVariableMap.Keys)
            {
                if (info.ParentObject == ParentObjectType.Extension)
                {
                    varList.Add(info.Name);
                }
            }
            return varList.ToArray();
        }

        /// <summary>
        /// The name and option are not used here. The variable's own FinalInitialize checks its
        /// name against the shared maps.
        /// </summary>
        protected override CaoManagedProvVariableBase CreateVariable(string name, string option)
        {
            return new CaoManagedProvVariable();
        }
    }
}
