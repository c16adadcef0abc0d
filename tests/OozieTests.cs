/*
 * Runs OozieWebAPITask through the Host helpers against an OozieServer started on a free loopback
 * port. Every reply is written to a file in a per-instance temporary folder and parsed back as
 * JSON. xUnit creates a new instance per test, so each test gets its own server and folder and
 * disposes both afterwards. Submit builds a configuration file, submits a job and returns its id,
 * which later operations pass as JobName; Info reads the job back so each state change can be
 * checked. The tests cover admin reads, job listing and filtering, job actions, coordinator and
 * bundle reruns, variables, validation and error reporting.
 */
extern alias oozie;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;
using HadoopServers;
using Microsoft.SqlServer.Dts.Runtime;
using Xunit;

namespace GalbeNor.SqlServer.Hadoop.Tests
{
    /// <summary>OozieWebAPITask against the Oozie stand-in, started on a free loopback port.</summary>
    public class OozieTests : IDisposable
    {
        /// <summary>
        /// Unique folder per instance, so one test's replies and configuration files never meet
        /// another's.
        /// </summary>
        readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "oozie-" + Guid.NewGuid().ToString("N"))).FullName;
        readonly OozieServer server = new OozieServer();
        /// <summary>
        /// Replaced on each Execute, so assertions on Errors see only the latest call.
        /// </summary>
        HostEvents events;

        public OozieTests()
        {
            // Port 0 lets the server pick a free port; tests then read it from server.Port.
            server.Start(0);
        }

        public void Dispose()
        {
            server.Dispose();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Builds a task aimed at the local server that always writes its reply to the same reply
        /// file in the folder.
        /// </summary>
        OozieWebAPITask Task(string operation, string jobName = "")
        {
            return new OozieWebAPITask
            {
                Host = "127.0.0.1", Port = server.Port, Operation = operation, JobName = jobName,
                DestinationPath = Path.Combine(folder, "reply")
            };
        }

        /// <summary>
        /// Deleting the reply file first means a stale reply from an earlier call cannot pass the
        /// read below; File.Delete ignores a missing file. The test fails unless the task returns
        /// Success.
        /// </summary>
        string Execute(OozieWebAPITask task, params Variable[] variables)
        {
            events = new HostEvents(null);
            File.Delete(task.DestinationPath);
            Assert.Equal(DTSExecResult.Success, Host.Execute(task, events, variables));
            return File.ReadAllText(task.DestinationPath);
        }

        static Dictionary<string, object> Json(string text)
        {
            return (Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(text);
        }

        /// <summary>
        /// Writes a Hadoop-style configuration with the given property plus user.name bob, which
        /// the user=bob filters in SubmittedJobsAreListed depend on. Each call gets a new file
        /// name, so earlier files stay readable.
        /// </summary>
        string Configuration(string property, string value)
        {
            string path = Path.Combine(folder, Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(path, string.Format("<configuration><property><name>{0}</name><value>{1}</value></property>" +
                "<property><name>user.name</name><value>bob</value></property></configuration>", property, value));
            return path;
        }

        string Submit(string kind, string jobType = "standard ", bool start = false)
        {
            OozieWebAPITask submit = Task("SUBMIT JOB");
            submit.SourcePath = Configuration("oozie." + kind + ".application.path", "hdfs://nn/apps/" + kind + "-app");
            submit.JobType = jobType;
            submit.StartJobFlag = start;
            return (string)Json(Execute(submit))["id"];
        }

        Dictionary<string, object> Info(string id)
        {
            OozieWebAPITask info = Task("GET JOB", id);
            info.Show = "info";
            return Json(Execute(info));
        }

        [Fact]
        public void WritesEachAdminReadToTheDestination()
        {
            string[] reads = { "GET STATUS", "GET VERSIONS", "GET OS-ENV", "GET JAVA-SYS-PROPERTIES", "GET CONFIGURATION",
                "GET BUILD-VERSION", "GET AVAILABLE-TIMEZONES", "GET QUEUE-DUMP", "GET INSTRUMENTATION" };
            // ToDictionary runs the reads one by one. The Execute helper already asserts Success
            // for each, so the reads not checked below must still succeed.
            Dictionary<string, string> replies = reads.ToDictionary(r => r, r => Execute(Task(r)));
            Assert.Equal("NORMAL", Json(replies["GET STATUS"])["systemMode"]);
            Assert.Equal("[1]", replies["GET VERSIONS"]);
            Assert.Equal(Environment.GetEnvironmentVariable("PATH"), Json(replies["GET OS-ENV"])["PATH"]);
            // The base URL carries the server's chosen port, so it is built from server.Port
            // rather than fixed.
            Assert.Equal(string.Format("http://127.0.0.1:{0}/oozie", server.Port), Json(replies["GET CONFIGURATION"])["oozie.base.url"]);
            Assert.Contains("GET admin", replies["GET INSTRUMENTATION"]);
        }

        [Fact]
        public void SetStatusChangesTheSystemMode()
        {
            OozieWebAPITask set = Task("SET STATUS");
            set.SystemMode = "SAFEMODE";
            Execute(set);
            // The change is read back through a separate GET STATUS, so the server must keep the
            // mode between requests.
            Assert.Equal("SAFEMODE", Json(Execute(Task("GET STATUS")))["systemMode"]);
        }

        [Fact]
        public void SubmittedJobsAreListed()
        {
            string standard = Submit("wf", start: true);
            string pig = Submit("wf", "pig");
            // The started job is expected to be RUNNING and the unstarted one PREP.
            Assert.Equal(new object[] { "RUNNING", "standard", "PREP", "pig" },
                new[] { Info(standard)["status"], Info(standard)["jobType"], Info(pig)["status"], Info(pig)["jobType"] });

            OozieWebAPITask jobs = Task("GET JOBS");
            // Both jobs are counted because the server was started fresh for this test.
            Assert.Equal(2, Json(Execute(jobs))["total"]);
            jobs.Filter = "status=RUNNING;user=bob";
            object[] running = (object[])Json(Execute(jobs))["jobs"];
            Assert.Equal(standard, ((Dictionary<string, object>)running.Single())["id"]);
            jobs.Filter = "user=bob";
            // With two jobs by bob, offset 2 and length 1 are expected to return only the pig job,
            // the second one submitted.
            jobs.Offset = 2;
            jobs.Length = 1;
            Assert.Equal(pig, ((Dictionary<string, object>)((object[])Json(Execute(jobs))["jobs"]).Single())["id"]);

            OozieWebAPITask bulk = Task("GET BULK JOBS");
            bulk.Bulk = "status=PREP";
            Assert.Equal(pig, ((Dictionary<string, object>)((object[])Json(Execute(bulk))["bulkresponses"]).Single())["id"]);
        }

        [Fact]
        public void JobActionsMoveTheJob()
        {
            string id = Submit("wf");
            // The steps run in order and each expected status follows from the one before. DRYRUN
            // leaves a RUNNING job RUNNING, and KILL comes last.
            foreach (Tuple<string, string> step in new[] { Tuple.Create("START JOB", "RUNNING"), Tuple.Create("SUSPEND JOB", "SUSPENDED"),
                Tuple.Create("RESUME JOB", "RUNNING"), Tuple.Create("DRYRUN JOB", "RUNNING"), Tuple.Create("KILL JOB", "KILLED") })
            {
                Execute(Task(step.Item1, id));
                Assert.Equal(step.Item2, Info(id)["status"]);
            }
        }

        [Fact]
        public void ChangesAndRerunsAJobWithAConfigurationFile()
        {
            string id = Submit("wf", start: true);
            OozieWebAPITask change = Task("CHANGE JOB", id);
            change.SourcePath = Configuration("oozie.wf.application.path", "hdfs://nn/apps/changed");
            Execute(change);
            OozieWebAPITask definition = Task("GET JOB", id);
            definition.Show = "definition";
            // The definition is expected to equal the change file's text, showing that CHANGE JOB
            // sent the file's content.
            Assert.Equal(File.ReadAllText(change.SourcePath), Execute(definition));

            // The job is killed before the rerun, and the rerun is then expected to leave it
            // RUNNING.
            Execute(Task("KILL JOB", id));
            OozieWebAPITask rerun = Task("RE-RUN JOB", id);
            rerun.SourcePath = change.SourcePath;
            Execute(rerun);
            Assert.Equal("RUNNING", Info(id)["status"]);
        }

        [Fact]
        public void SetsAndRerunsCoordinatorsAndRerunsBundles()
        {
            string coordinator = Submit("coord", start: true);
            OozieWebAPITask set = Task("SET COORDINATOR JOB", coordinator);
            // Several settings go in one Value, separated by semicolons; the reply reports
            // concurrency as the string 3.
            set.Value = "concurrency=3;endtime=2027-01-01T00:00Z";
            Execute(set);
            Assert.Equal("3", ((Dictionary<string, object>)Info(coordinator)["settings"])["concurrency"]);

            OozieWebAPITask rerun = Task("RE-RUN COORDINATOR JOB", coordinator);
            rerun.Type = "action";
            rerun.Scope = "1-2";
            Execute(rerun);
            OozieWebAPITask log = Task("GET JOB", coordinator);
            log.Show = "log";
            // RefreshFlag and NoCleanupFlag are left at their defaults, which show as False in the
            // logged rerun line.
            Assert.Contains("coord-rerun scope=1-2 refresh=False nocleanup=False", Execute(log));

            string bundle = Submit("bundle", start: true);
            OozieWebAPITask bundleRerun = Task("RE-RUN BUNDLE JOB", bundle);
            bundleRerun.Scope = "coord-1";
            bundleRerun.RefreshFlag = true;
            Execute(bundleRerun);
            // The log task is reused by pointing its JobName at the bundle.
            log.JobName = bundle;
            Assert.Contains("bundle-rerun scope=coord-1 refresh=True", Execute(log));
        }

        [Fact]
        public void GetJobTakesTheJobNameAndDestinationFromVariables()
        {
            string id = Submit("wf", start: true);
            // JobName stays empty; the job id and the output path arrive only through the
            // User::Job and User::Out variables.
            OozieWebAPITask graph = Task("GET JOB");
            graph.Show = "graph";
            graph.IsJobNameVariable = true;
            graph.JobNameVariable = "User::Job";
            graph.IsDestinationPathVariable = true;
            graph.DestinationVariable = "User::Out";
            string output = Path.Combine(folder, "graph.dot");
            events = new HostEvents(null);
            Assert.Equal(DTSExecResult.Success, Host.Execute(graph, events, new Variable("User::Job", id), new Variable("User::Out", output)));
            // A job submitted with start true is expected to have a PREP to RUNNING edge in its
            // graph.
            Assert.Contains("\"PREP\" -> \"RUNNING\"", File.ReadAllText(output));
        }

        [Fact]
        public void ValidateReportsAMissingDestinationJobTypeAndJobName()
        {
            OozieWebAPITask noDestination = Task("GET STATUS");
            noDestination.DestinationPath = "";
            OozieWebAPITask noJobType = Task("SUBMIT JOB");
            noJobType.SourcePath = Configuration("oozie.wf.application.path", "hdfs://nn/apps/wf");
            OozieWebAPITask noJobName = Task("CHANGE JOB");
            noJobName.SourcePath = noJobType.SourcePath;
            // Each invalid task must fail validation with exactly one error, the given message.
            foreach (Tuple<OozieWebAPITask, string> invalid in new[] {
                Tuple.Create(noDestination, "The DestinationPath property must be configured."),
                Tuple.Create(noJobType, "The JobType property is not configured properly."),
                Tuple.Create(noJobName, "The JobName property must be configured.") })
            {
                HostEvents validation = new HostEvents(null);
                Assert.Equal(DTSExecResult.Failure, Host.Validate(invalid.Item1, validation));
                Assert.Equal(new[] { invalid.Item2 }, validation.Errors);
            }
        }

        [Fact]
        public void ExtendedWebClientGivesUpAfterItsTimeout()
        {
            // Port 0 picks a free port. The listener is started but never accepts or answers, so
            // the request can only end through the client's Timeout of 500 milliseconds.
            System.Net.Sockets.TcpListener silent = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            silent.Start();
            try
            {
                oozie::GalbeNor.SqlServer.Hadoop.ExtendedWebClient client = new oozie::GalbeNor.SqlServer.Hadoop.ExtendedWebClient { Timeout = 500 };
                Uri url = new Uri("http://127.0.0.1:" + ((System.Net.IPEndPoint)silent.LocalEndpoint).Port + "/oozie/v1/admin/status");
                System.Threading.Tasks.Task<string> request = System.Threading.Tasks.Task.Run(() => client.DownloadString(url));
                // Wait(10000) throws AggregateException when the request has faulted. If the
                // request were still running, Wait would return false and Assert.Throws would
                // fail.
                AggregateException failure = Assert.Throws<AggregateException>(() => request.Wait(10000));    // no throw: it outlived its timeout
                Assert.Equal(System.Net.WebExceptionStatus.Timeout, Assert.IsType<System.Net.WebException>(failure.InnerException).Status);
            }
            finally
            {
                silent.Stop();
            }
        }

        [Fact]
        public void ExecuteReportsAnActionOnAnUnknownJob()
        {
            events = new HostEvents(null);
            // No job was submitted, so the server does not know the id and the single error must
            // mention 404.
            Assert.Equal(DTSExecResult.Failure, Host.Execute(Task("START JOB", "0000099-unknown-W"), events));
            Assert.Contains("404", events.Errors.Single());
        }
    }
}
