/*
 * Supplies the file node of the provider tree. The variable names for a file come from the
 * controller's shared static system-variable map, filtered to the File parent type. Child files
 * and variables come from factory overrides that return new, unnamed instances of this provider's
 * own types, so a nested file behaves exactly like its parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ORiN2.ManagedCaoProvBase;

namespace CaoProv.TEC.TPCL
{
    /// <summary>
    /// ComVisible(false) keeps the type from being exposed to COM clients directly. Serializable
    /// lets the runtime serialize its instances, which needs every field the base class holds to be
    /// serializable too.
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CaoManagedProvFile : CaoManagedProvFileBase
    {
        public CaoManagedProvFile() : base() { }

        protected override void FinalInitialize(string bstrName, string bstrOption, CaoManagedProvBase parent)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Both dispose hooks are empty because the class declares no fields of its own that own
        /// resources.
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

        public override void Copy(string bstrName, string bstrOption)
        {
            throw new NotImplementedException();
        }

        public override object DateCreated
        {
            get { throw new NotImplementedException(); }
        }

        public override object DateLastAccessed
        {
            get { throw new NotImplementedException(); }
        }

        public override object DateLastModified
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

        public override void Move(string bstrName, string bstrOption)
        {
            throw new NotImplementedException();
        }

        public override string Path
        {
            get { throw new NotImplementedException(); }
        }

        public override string Run(string bstrOption)
        {
            throw new NotImplementedException();
        }

        public override int Size
        {
            get { throw new NotImplementedException(); }
        }

        public override string Type
        {
            get { throw new NotImplementedException(); }
        }

        public override object Value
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

        public override object get_FileNames(string bstrOption)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Scans every key of the shared system map on each call and keeps the names whose parent
        /// type is File. User variables are never included, and an empty array is returned when
        /// nothing matches.
        /// </summary>
        public override object get_VariableNames(string bstrOption)
        {
            List<string> varList = new List<string>();

            foreach (SystemVariableInfo info in CaoManagedProvController.systemVariableMap.Keys)
            {
                if (info.ParentObject == ParentObjectType.File)
                {
                    varList.Add(info.Name);
                }
            }
            return varList.ToArray();
        }

        /// <summary>
        /// Nested files are built with the default constructor, so the name and option are dropped
        /// here. A file created this way lists the same variables and creates the same kinds of
        /// children as its parent.
        /// </summary>
        protected override CaoManagedProvFileBase CreateFile(string name, string option)
        {
            return new CaoManagedProvFile();
        }

        /// <summary>
        /// The name and option are not used to build the variable; its own FinalInitialize
        /// validates the name.
        /// </summary>
        protected override CaoManagedProvVariableBase CreateVariable(string name, string option)
        {
            return new CaoManagedProvVariable();
        }
    }
}
