/*
 * Checks that both tasks' InitializeTask throws LicenseException under the run-time licence
 * context and succeeds once LicenseManager.CurrentContext is a DesigntimeLicenseContext, restoring
 * the previous context afterwards.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using Microsoft.SqlServer.Dts.Runtime;
using Xunit;

namespace GalbeNor.SqlServer.Hadoop.Tests
{
    public class LicenceTests
    {
        /// <summary>
        /// Calls InitializeTask with empty connections, a TaskHost holding no variables and fresh
        /// event and log collections, so the outcome turns on the licence context.
        /// </summary>
        static void Initialize(Task task)
        {
            task.InitializeTask(new Connections(), new TaskHost(task, new Variable[0]).VariableDispenser,
                new HostEvents(null), null, new EventInfos(), new LogEntryInfos(), new ObjectReferenceTracker());
        }

        [Fact]
        public void InitializeTaskRefusesAtRunTimeWithoutTheRegistryKey()
        {
            Assert.Throws<LicenseException>(() => Initialize(new WebHDFSTask()));
            Assert.Throws<LicenseException>(() => Initialize(new OozieWebAPITask()));
        }

        [Fact]
        public void InitializeTaskIsGrantedAtDesignTime()
        {
            // The licence context is process-wide, so it is restored in finally; otherwise later
            // tests would run under design-time licensing.
            LicenseContext runtime = LicenseManager.CurrentContext;
            LicenseManager.CurrentContext = new DesigntimeLicenseContext();
            try
            {
                Initialize(new WebHDFSTask());
                Initialize(new OozieWebAPITask());
            }
            finally
            {
                LicenseManager.CurrentContext = runtime;
            }
        }
    }
}
