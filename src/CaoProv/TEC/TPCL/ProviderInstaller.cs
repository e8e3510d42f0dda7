/*
 * Hooks provider registration into installer runs. On Commit it registers CaoManagedProvController
 * through the controller's RegisterFunction, and on Rollback or Uninstall it removes that
 * registration with UnregisterFunction.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;

namespace CaoProv.TEC.TPCL
{
    [RunInstaller(true)]
    public class ProviderInstaller : System.Configuration.Install.Installer
    {
        public override void Commit(System.Collections.IDictionary stateSaver)
        {
            CaoManagedProvController.RegisterFunction(typeof(CaoManagedProvController));
        }

        /// <summary>
        /// Rollback and Uninstall run the same unregistration call.
        /// </summary>
        public override void Rollback(System.Collections.IDictionary savedState)
        {
            CaoManagedProvController.UnregisterFunction(typeof(CaoManagedProvController));
        }

        public override void Uninstall(System.Collections.IDictionary savedState)
        {
            CaoManagedProvController.UnregisterFunction(typeof(CaoManagedProvController));
        }
    }
}
