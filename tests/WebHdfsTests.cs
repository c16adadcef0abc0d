/*
 * Runs WebHDFSTask through the Host helpers against a WebHdfsGateway that keeps its files under a
 * temporary hdfs folder, so tests check results by reading that folder directly. Each test
 * instance gets a fresh gateway on a free loopback port and a local folder for files sent and
 * received, and disposal cleans up both. Queries write the gateway's JSON reply to a local file,
 * which Query parses. Failures are checked through the errors collected by the latest Execute. The
 * tests cover upload, download, append, directory changes, file attributes, listings, variables,
 * validation and server errors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Web.Script.Serialization;
using HadoopServers;
using Microsoft.SqlServer.Dts.Runtime;
using Xunit;

namespace GalbeNor.SqlServer.Hadoop.Tests
{
    /// <summary>WebHDFSTask against the gateway replacement, started on a free loopback port.</summary>
    public class WebHdfsTests : IDisposable
    {
        /// <summary>
        /// This folder is not created here: the gateway gets root/hdfs, the constructor creates
        /// root/local, and Dispose removes the whole tree.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), "webhdfs-" + Guid.NewGuid().ToString("N"));
        readonly string local;
        readonly WebHdfsGateway gateway;
        HostEvents events;

        public WebHdfsTests()
        {
            gateway = new WebHdfsGateway(Path.Combine(root, "hdfs"));
            // Port 0 lets the gateway pick a free port, which is read back through gateway.Port.
            gateway.Start(0);
            local = Directory.CreateDirectory(Path.Combine(root, "local")).FullName;
        }

        public void Dispose()
        {
            gateway.Dispose();
            Directory.Delete(root, true);
        }

        WebHDFSTask Task(string operation, string remotePath)
        {
            // Every task uses user bob, which the tests expect GETHOMEDIRECTORY to report as
            // /user/bob and CREATE to record as the owner.
            return new WebHDFSTask { Host = "127.0.0.1", Port = gateway.Port, Username = "bob", Operation = operation, RemotePath = remotePath };
        }

        /// <summary>
        /// Replaces events each time, so events.Errors holds only this call's errors.
        /// </summary>
        DTSExecResult Execute(WebHDFSTask task, params Variable[] variables)
        {
            events = new HostEvents(null);
            return Host.Execute(task, events, variables);
        }

        /// <summary>
        /// Writes content only when it is given; otherwise the path is just a destination for a
        /// download or a reply.
        /// </summary>
        string Local(string name, string content = null)
        {
            string path = Path.Combine(local, name);
            if (content != null)
                File.WriteAllText(path, content);
            return path;
        }

        /// <summary>
        /// Maps a relative remote path onto the gateway's folder, so data/a.txt becomes
        /// root/hdfs/data/a.txt and tests can check the result on disk.
        /// </summary>
        string Remote(string path)
        {
            return Path.Combine(root, "hdfs", path);
        }

        void Upload(string remotePath, string content)
        {
            WebHDFSTask create = Task("CREATE", remotePath);
            create.LocalPath = Local("upload", content);
            Assert.Equal(DTSExecResult.Success, Execute(create));
        }

        /// <summary>
        /// Saves the reply in a file named after the operation, such as GETFILESTATUS.json, then
        /// parses it; a second query of the same kind overwrites that file.
        /// </summary>
        Dictionary<string, object> Query(string operation, string remotePath)
        {
            WebHDFSTask task = Task(operation, remotePath);
            task.LocalPath = Local(operation + ".json");
            Assert.Equal(DTSExecResult.Success, Execute(task));
            return (Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(File.ReadAllText(task.LocalPath));
        }

        [Fact]
        public void UploadsThenDownloadsTheWholeFileOrPartOfIt()
        {
            WebHDFSTask create = Task("CREATE", "data/a.txt");
            create.LocalPath = Local("a.txt", "hello world");
            create.Permission = 640;
            create.Replication = 2;
            create.BlockSize = 1048576;
            create.BufferSize = 4096;
            Assert.Equal(DTSExecResult.Success, Execute(create));
            Assert.Equal("hello world", File.ReadAllText(Remote("data/a.txt")));
            Dictionary<string, object> status = (Dictionary<string, object>)Query("GETFILESTATUS", "data/a.txt")["FileStatus"];
            // JavaScriptSerializer yields int for JSON integers, so replication and blockSize
            // compare as ints while permission stays the string 640.
            Assert.Equal(new object[] { "640", 2, 1048576, "bob" }, new[] { status["permission"], status["replication"], status["blockSize"], status["owner"] });

            File.WriteAllText(create.LocalPath, "again");
            // The same CREATE without OverwriteFlag must now fail with a 403, and must succeed
            // once the flag is set.
            Assert.Equal(DTSExecResult.Failure, Execute(create));
            Assert.Contains("403", events.Errors.Single());
            create.OverwriteFlag = true;
            Assert.Equal(DTSExecResult.Success, Execute(create));

            WebHDFSTask open = Task("OPEN", "data/a.txt");
            open.LocalPath = Local("whole.txt");
            Assert.Equal(DTSExecResult.Success, Execute(open));
            Assert.Equal("again", File.ReadAllText(open.LocalPath));
            // Offset 1 and Bytes 3 on the text again take characters 1 to 3, giving gai.
            open.Offset = 1;
            open.Bytes = 3;
            Assert.Equal(DTSExecResult.Success, Execute(open));
            Assert.Equal("gai", File.ReadAllText(open.LocalPath));
        }

        [Fact]
        public void AppendsALocalFileToARemoteOne()
        {
            Upload("log.txt", "one,");
            WebHDFSTask append = Task("APPEND", "log.txt");
            append.LocalPath = Local("more.txt", "two");
            Assert.Equal(DTSExecResult.Success, Execute(append));
            Assert.Equal("one,two", File.ReadAllText(Remote("log.txt")));

            // Appending to a remote file that does not exist must fail with a 404.
            append.RemotePath = "absent.txt";
            Assert.Equal(DTSExecResult.Failure, Execute(append));
            Assert.Contains("404", events.Errors.Single());
        }

        [Fact]
        public void MakesRenamesAndDeletesDirectories()
        {
            Assert.Equal(DTSExecResult.Success, Execute(Task("MKDIRS", "d/e")));
            Assert.True(Directory.Exists(Remote("d/e")));
            WebHDFSTask rename = Task("RENAME", "d/e");
            // RenamePath is rooted while RemotePath is relative; the result is checked at
            // root/hdfs/d/f.
            rename.RenamePath = "/d/f";
            Assert.Equal(DTSExecResult.Success, Execute(rename));
            Assert.True(Directory.Exists(Remote("d/f")));
            Assert.False(Directory.Exists(Remote("d/e")));
            Assert.Equal(DTSExecResult.Failure, Execute(rename));    // its source is gone

            WebHDFSTask delete = Task("DELETE", "d");
            // Without RecursiveFlag, deleting the non-empty d must fail and leave d/f in place.
            Assert.Equal(DTSExecResult.Failure, Execute(delete));
            Assert.True(Directory.Exists(Remote("d/f")));
            delete.RecursiveFlag = true;
            Assert.Equal(DTSExecResult.Success, Execute(delete));
            Assert.False(Directory.Exists(Remote("d")));
        }

        [Fact]
        public void SetsPermissionOwnerAndReplication()
        {
            Upload("p.txt", "x");
            WebHDFSTask permission = Task("SETPERMISSION", "p.txt");
            permission.Permission = 600;
            WebHDFSTask owner = Task("SETOWNER", "p.txt");
            owner.Owner = "ann";
            owner.Group = "staff";
            WebHDFSTask replication = Task("SETREPLICATION", "p.txt");
            replication.Replication = 5;
            foreach (WebHDFSTask task in new[] { permission, owner, replication })
                Assert.Equal(DTSExecResult.Success, Execute(task));

            Dictionary<string, object> status = (Dictionary<string, object>)Query("GETFILESTATUS", "p.txt")["FileStatus"];
            // length is 1 because Upload wrote the single character x; all three changes are
            // visible in one status.
            Assert.Equal(new object[] { "600", "ann", "staff", 5, "FILE", 1 },
                new[] { status["permission"], status["owner"], status["group"], status["replication"], status["type"], status["length"] });
        }

        [Fact]
        public void WritesListingSummaryChecksumAndHomeDirectoryToTheLocalFile()
        {
            Upload("q/one.txt", "abc");
            Upload("q/two.txt", "defgh");
            object[] listed = (object[])((Dictionary<string, object>)Query("LISTSTATUS", "q")["FileStatuses"])["FileStatus"];
            Assert.Equal(new[] { "one.txt", "two.txt" }, listed.Select(s => ((Dictionary<string, object>)s)["pathSuffix"]));

            Dictionary<string, object> summary = (Dictionary<string, object>)Query("GETCONTENTSUMMARY", "q")["ContentSummary"];
            // q holds one directory and two files of 3 and 5 characters, so the expected length is
            // 3 + 5 = 8.
            Assert.Equal(new object[] { 1, 2, 8 }, new[] { summary["directoryCount"], summary["fileCount"], summary["length"] });

            Dictionary<string, object> checksum = (Dictionary<string, object>)Query("GETFILECHECKSUM", "q/one.txt")["FileChecksum"];
            // The expected checksum is the lowercase hex MD5 of the stored file, with
            // BitConverter's dashes removed.
            string md5 = BitConverter.ToString(MD5.Create().ComputeHash(File.ReadAllBytes(Remote("q/one.txt")))).Replace("-", "").ToLowerInvariant();
            Assert.Equal(md5, checksum["bytes"]);

            Assert.Equal("/user/bob", Query("GETHOMEDIRECTORY", "")["Path"]);
        }

        [Fact]
        public void TakesThePathsFromVariables()
        {
            // RemotePath is left empty. With IsRemotePathVariable and IsLocalPathVariable set,
            // both paths come from the variables passed to Execute.
            WebHDFSTask create = Task("CREATE", "");
            create.IsRemotePathVariable = true;
            create.RemoteVariable = "User::Remote";
            create.IsLocalPathVariable = true;
            create.LocalVariable = "User::Local";
            Assert.Equal(DTSExecResult.Success, Execute(create,
                new Variable("User::Remote", "v/x.txt"), new Variable("User::Local", Local("x.txt", "from a variable"))));
            Assert.Equal("from a variable", File.ReadAllText(Remote("v/x.txt")));

            WebHDFSTask rename = Task("RENAME", "v/x.txt");
            rename.IsRenamePathVariable = true;
            rename.RenameVariable = "User::Target";
            Assert.Equal(DTSExecResult.Success, Execute(rename, new Variable("User::Target", "/v/y.txt")));
            Assert.True(File.Exists(Remote("v/y.txt")));
        }

        [Fact]
        public void ValidateReportsEachMissingOrIllFormedSetting()
        {
            WebHDFSTask noHost = Task("MKDIRS", "d");
            noHost.Host = "";
            WebHDFSTask rooted = Task("MKDIRS", "/d");
            WebHDFSTask permission = Task("MKDIRS", "d");
            permission.Permission = 800;
            WebHDFSTask noLocal = Task("OPEN", "d");
            // Each case breaks one setting of an otherwise valid task and must produce only that
            // setting's message. A rooted RemotePath such as /d counts as ill formed, and
            // Permission 800 is reported too.
            Tuple<WebHDFSTask, string>[] cases =
            {
                Tuple.Create(noHost, "The Host property must be configured."),
                Tuple.Create(rooted, "The RemotePath property is not configured properly."),
                Tuple.Create(permission, "The Permission property must be configured."),
                Tuple.Create(noLocal, "The LocalPath property must be configured.")
            };
            foreach (Tuple<WebHDFSTask, string> invalid in cases)
            {
                HostEvents validation = new HostEvents(null);
                Assert.Equal(DTSExecResult.Failure, Host.Validate(invalid.Item1, validation));
                Assert.Equal(new[] { invalid.Item2 }, validation.Errors);
            }
            // A well-formed MKDIRS passes, so each failure above comes from its one broken
            // setting.
            Assert.Equal(DTSExecResult.Success, Host.Validate(Task("MKDIRS", "d"), new HostEvents(null)));
        }

        [Fact]
        public void ExecuteReportsAServerError()
        {
            WebHDFSTask open = Task("OPEN", "absent.txt");
            // No content is given, so no local file is created; the gateway's 404 for the missing
            // remote file must be the only error.
            open.LocalPath = Local("absent.txt");
            Assert.Equal(DTSExecResult.Failure, Execute(open));
            Assert.Contains("404", events.Errors.Single());
        }
    }
}
