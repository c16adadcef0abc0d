using System.Xml;
using Microsoft.SqlServer.Dts.Runtime;
using Xunit;

// The editors and the servers share state across a run, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GalbeNor.SqlServer.Hadoop.Tests
{
    /// <summary>Drives a task as the SSIS host does, behind InitializeTask's licence check.</summary>
    static class Host
    {
        public static DTSExecResult Validate(Task task, HostEvents events, params Variable[] variables)
        {
            return task.Validate(new Connections(), new TaskHost(task, variables).VariableDispenser, events, null);
        }

        public static DTSExecResult Execute(Task task, HostEvents events, params Variable[] variables)
        {
            return task.Execute(new Connections(), new TaskHost(task, variables).VariableDispenser, events, null, null);
        }

        public static XmlDocument Save(Task task)
        {
            XmlDocument doc = new XmlDocument();
            ((IDTSComponentPersist)task).SaveToXML(doc, null);
            return doc;
        }
    }
}
