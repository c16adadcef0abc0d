/*
 * Checks that both tasks survive a save to XML and a load into a new instance, and that each task
 * refuses the element saved by the other. The round trip compares every public property by
 * reflection. Any property given a non-default value below must therefore be written by SaveToXML
 * and read back by LoadFromXML.
 */
using System;
using System.Reflection;
using System.Xml;
using Microsoft.SqlServer.Dts.Runtime;
using Xunit;

namespace GalbeNor.SqlServer.Hadoop.Tests
{
    public class PersistenceTests
    {
        /// <summary>
        /// Host.Save serializes task into a new document, and that document's root element is
        /// loaded into loaded. Assert.Equal then compares each pair of boxed property values by
        /// value.
        /// </summary>
        static void AssertKeptThroughXml(Task task, Task loaded)
        {
            ((IDTSComponentPersist)loaded).LoadFromXML(Host.Save(task).DocumentElement, null);
            foreach (PropertyInfo property in task.GetType().GetProperties())
                Assert.Equal(property.GetValue(task, null), property.GetValue(loaded, null));
        }

        [Fact]
        public void WebHdfsTaskKeepsEveryProperty()
        {
            // Every property is set away from its default, so a property lost in the round trip
            // shows as a mismatch rather than as two equal defaults.
            AssertKeptThroughXml(new WebHDFSTask
            {
                Host = "gateway", Port = 50070, Operation = "APPEND",
                RemotePath = "data/in.csv", RemoteVariable = "User::Remote", IsRemotePathVariable = true,
                RenamePath = "/data/out.csv", RenameVariable = "User::Rename", IsRenamePathVariable = true,
                LocalPath = "/tmp/in.csv", LocalVariable = "User::Local", IsLocalPathVariable = true,
                Offset = 5, Bytes = 7, BufferSize = 4096, BlockSize = 1048576, Username = "bob",
                Permission = 640, OverwriteFlag = true, RecursiveFlag = true, Owner = "ann", Group = "staff",
                Replication = 2
            }, new WebHDFSTask());
        }

        [Fact]
        public void OozieTaskKeepsEveryProperty()
        {
            AssertKeptThroughXml(new OozieWebAPITask
            {
                Host = "oozie", Port = 11001, Operation = "RE-RUN COORDINATOR JOB",
                SourcePath = "/tmp/job.xml", SourceVariable = "User::Source", IsSourcePathVariable = true,
                DestinationPath = "/tmp/out.json", DestinationVariable = "User::Out", IsDestinationPathVariable = true,
                JobName = "0000001-C", JobNameVariable = "User::Job", IsJobNameVariable = true,
                SystemMode = "SAFEMODE", JobType = "pig", RefreshFlag = true, NoCleanupFlag = true, Type = "action",
                Scope = "1-2", Value = "concurrency=2", Filter = "status=RUNNING", Offset = 2, Length = 3,
                TimeZone = "UTC", Bulk = "status=RUNNING", Show = "graph", ShowKillFlag = true, StartJobFlag = true
            }, new OozieWebAPITask());
        }

        [Fact]
        public void LoadFromXmlRejectsTheOtherTasksElement()
        {
            XmlElement oozie = Host.Save(new OozieWebAPITask()).DocumentElement;
            XmlElement webHdfs = Host.Save(new WebHDFSTask()).DocumentElement;
            // Assert.Throws requires exactly System.Exception, not a subclass, so LoadFromXML must
            // throw that type when given the other task's element.
            Assert.Throws<Exception>(() => ((IDTSComponentPersist)new WebHDFSTask()).LoadFromXML(oozie, null));
            Assert.Throws<Exception>(() => ((IDTSComponentPersist)new OozieWebAPITask()).LoadFromXML(webHdfs, null));
        }
    }
}
