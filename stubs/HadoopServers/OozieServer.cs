// Stands in for an Oozie server, the workflow scheduler at http://Host:Port/oozie/. Oozie runs jobs on a
// Hadoop cluster, so it is not rebuilt: this keeps the submitted jobs and their states in memory and answers
// every request that OozieWebAPITask sends from that state. Jobs move only by the actions sent to them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;

namespace HadoopServers
{
    public class OozieServer : HttpServer
    {
        private static readonly string[] Modes = { "NORMAL", "NOWEBSERVICE", "SAFEMODE" };
        private static readonly string[] Ended = { "SUCCEEDED", "KILLED", "FAILED" };

        private class Job
        {
            public string Id, Kind, JobType, AppName, AppPath, User, Status, Configuration;
            public DateTime Created;
            public DateTime? Started, Finished;
            public Dictionary<string, string> Settings = new Dictionary<string, string>();
            public List<string> States = new List<string>();
            public List<string> Log = new List<string>();
        }

        private readonly List<Job> jobs = new List<Job>();
        private readonly SortedDictionary<string, long> served = new SortedDictionary<string, long>();
        private readonly DateTime started = DateTime.UtcNow;
        private string systemMode = "NORMAL";

        protected override Response Answer(Request request)
        {
            string path = request.Path.TrimEnd('/');
            string resource = path.StartsWith("/oozie/v1/admin/") ? "admin" : path.StartsWith("/oozie/v1/job/") ? "job" : path.Substring(path.LastIndexOf('/') + 1);
            string counter = request.Method + " " + resource;
            served[counter] = (served.ContainsKey(counter) ? served[counter] : 0) + 1;

            if (resource != "admin" && resource != "versions" && (systemMode == "NOWEBSERVICE" || (systemMode == "SAFEMODE" && request.Method != "GET")))
                return Error(503, "The system is in " + systemMode);
            if (path == "/oozie/versions" && request.Method == "GET")
                return Response.Json(200, new[] { 1 });
            if (resource == "admin")
                return Admin(request, path.Substring("/oozie/v1/admin/".Length));
            if (path == "/oozie/v1/jobs" && request.Method == "POST")
                return Submit(request);
            if (path == "/oozie/v1/jobs" && request.Method == "GET")
                return List(request);
            if (resource == "job" && (request.Method == "GET" || request.Method == "PUT"))
            {
                string id = path.Substring("/oozie/v1/job/".Length);
                Job job = jobs.FirstOrDefault(j => j.Id == id);
                if (job == null)
                    return Error(404, "No job " + id);
                return request.Method == "GET" ? Show(request, job) : Act(request, job);
            }
            return Error(404, "Nothing is served at " + request.Method + " " + request.Path);
        }

        private Response Admin(Request request, string name)
        {
            if (name == "status" && request.Method == "PUT")
            {
                if (!Modes.Contains(request["systemmode"]))
                    return Error(400, "Unknown system mode " + request["systemmode"]);
                systemMode = request["systemmode"];
            }
            else if (request.Method != "GET")
                return Error(405, request.Method + " is not served for admin/" + name);
            switch (name)
            {
                case "status":
                    return Response.Json(200, new Dictionary<string, object> { { "systemMode", systemMode } });
                case "os-env":
                    return Response.Json(200, Environment.GetEnvironmentVariables().Cast<DictionaryEntry>()
                        .OrderBy(e => (string)e.Key).ToDictionary(e => (string)e.Key, e => e.Value));
                // Only seven entries, built from the .NET runtime and the host, unlike Oozie,
                // which returns the full Java system properties of its JVM.
                case "java-sys-properties":
                    return Response.Json(200, new Dictionary<string, object>
                    {
                        { "os.name", Environment.OSVersion.Platform.ToString() }, { "os.version", Environment.OSVersion.Version.ToString() },
                        { "user.name", Environment.UserName }, { "user.dir", Environment.CurrentDirectory },
                        { "file.separator", System.IO.Path.DirectorySeparatorChar.ToString() }, { "line.separator", Environment.NewLine },
                        { "runtime.version", Environment.Version.ToString() }
                    });
                case "configuration":
                    return Response.Json(200, new Dictionary<string, object>
                    {
                        { "oozie.base.url", string.Format("http://127.0.0.1:{0}/oozie", Port) },
                        { "oozie.systemmode", systemMode },
                        { "oozie.service.JobsService.started", Time(started, "GMT") }
                    });
                case "instrumentation":
                    return Response.Json(200, new Dictionary<string, object>
                    {
                        { "counters", new[] { new Dictionary<string, object> { { "group", "webservices" },
                            { "data", served.Select(c => new Dictionary<string, object> { { "name", c.Key }, { "value", c.Value } }).ToList() } } } },
                        { "variables", new[] { new Dictionary<string, object> { { "group", "jobs" },
                            { "data", jobs.GroupBy(j => j.Status).Select(g => new Dictionary<string, object> { { "name", g.Key }, { "value", g.Count() } }).ToList() } } } }
                    });
                // Gives this assembly's version, where Oozie gives its own build version.
                case "build-version":
                    return Response.Json(200, new Dictionary<string, object> { { "buildVersion", typeof(OozieServer).Assembly.GetName().Version.ToString() } });
                // Lists the host's system time zone IDs, unlike Oozie, which lists Java time zone
                // IDs; TimeZoneKnown and Time accept the same host IDs.
                case "available-timezones":
                    return Response.Json(200, new Dictionary<string, object> { { "available-timezones", TimeZoneInfo.GetSystemTimeZones()
                        .Select(z => new Dictionary<string, object> { { "timezoneDisplayName", z.DisplayName }, { "timezoneId", z.Id } }).ToList() } });
                case "queue-dump":
                    return Response.Json(200, new Dictionary<string, object> { { "queueDump", jobs.Where(j => j.Status == "PREP" || j.Status == "RUNNING")
                        .Select(j => new Dictionary<string, object> { { "queueItem", j.Id + " " + j.Status } }).ToList() } });
                default:
                    return Error(404, "No admin resource " + name);
            }
        }

        private Response Submit(Request request)
        {
            string jobType = request["jobtype"];
            if (jobType != null && jobType != "mapreduce" && jobType != "pig" && jobType != "hive")
                return Error(400, "Unknown jobtype " + jobType);
            if (request["action"] != null && request["action"] != "start")
                return Error(400, "Unknown action " + request["action"] + " for a submission");
            string configuration = Encoding.UTF8.GetString(request.Body);
            Dictionary<string, string> properties;
            try
            {
                properties = Properties(configuration);
            }
            catch (XmlException ex)
            {
                return Error(400, "The configuration is not Hadoop configuration XML: " + ex.Message);
            }
            string kind = jobType != null ? "wf" : new[] { "wf", "coord", "bundle" }.FirstOrDefault(k => properties.ContainsKey("oozie." + k + ".application.path"));
            if (kind == null)
                return Error(400, "The configuration names no oozie.wf, oozie.coord or oozie.bundle application path");
            string appPath;
            properties.TryGetValue("oozie." + kind + ".application.path", out appPath);
            string user;
            Job job = new Job
            {
                Id = string.Format("{0:D7}-{1:yyMMddHHmmssfff}-oozie-oozi-{2}", jobs.Count + 1, started, kind == "wf" ? "W" : kind == "coord" ? "C" : "B"),
                Kind = kind, JobType = jobType ?? "standard", AppPath = appPath,
                AppName = appPath != null ? appPath.TrimEnd('/').Substring(appPath.TrimEnd('/').LastIndexOf('/') + 1) : jobType,
                User = properties.TryGetValue("user.name", out user) ? user : "oozie",
                Configuration = configuration, Created = DateTime.UtcNow
            };
            jobs.Add(job);
            Move(job, "PREP", "submitted");
            if (request["action"] == "start")
                Move(job, "RUNNING", "started");
            return Response.Json(201, new Dictionary<string, object> { { "id", job.Id } });
        }

        private Response List(Request request)
        {
            bool bulk = request["bulk"] != null;
            Dictionary<string, HashSet<string>> filter = new Dictionary<string, HashSet<string>>();
            foreach (string term in (request[bulk ? "bulk" : "filter"] ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] pair = term.Split(new[] { '=' }, 2);
                string key = pair[0].Trim().ToLowerInvariant();
                if (pair.Length != 2 || !new[] { "id", "name", "status", "user", "kind" }.Contains(key))
                    return Error(400, "Invalid filter term " + term + ": name=value with name id, name, status, user or kind");
                if (!filter.ContainsKey(key))
                    filter[key] = new HashSet<string>();
                filter[key].Add(pair[1].Trim());
            }
            string timeZone = request["timezone"] ?? "GMT";
            if (!TimeZoneKnown(timeZone))
                return Error(400, "Unknown time zone " + timeZone);
            int offset = int.Parse(request["offset"] ?? "1"), length = int.Parse(request["len"] ?? "50");
            List<Job> matching = jobs.Where(j => filter.All(f => f.Value.Contains(Field(j, f.Key)))).ToList();
            return Response.Json(200, new Dictionary<string, object>
            {
                { "total", matching.Count }, { "offset", offset }, { "len", length },
                { bulk ? "bulkresponses" : "jobs", matching.Skip(Math.Max(offset, 1) - 1).Take(length).Select(j => Info(j, timeZone)).ToList() }
            });
        }

        private Response Show(Request request, Job job)
        {
            switch (request["show"])
            {
                case "info":
                    string timeZone = request["timezone"] ?? "GMT";
                    if (!TimeZoneKnown(timeZone))
                        return Error(400, "Unknown time zone " + timeZone);
                    return Response.Json(200, Info(job, timeZone));
                case "definition":
                    // Returns the configuration XML that was submitted, where Oozie returns the
                    // application's definition, such as its workflow XML.
                    return Response.Text(200, "application/xml", job.Configuration);
                case "log":
                    return Response.Text(200, "text/plain", string.Join("\n", job.Log) + "\n");
                case "graph":
                    // Draws the job's past statuses as Graphviz text, where Oozie renders the
                    // workflow's nodes as an image. For example, the states PREP, RUNNING and
                    // KILLED give the two edges PREP -> RUNNING and RUNNING -> KILLED.
                    StringBuilder graph = new StringBuilder("digraph \"" + job.Id + "\" {\n");
                    for (int i = 1; i < job.States.Count; i++)
                        graph.AppendFormat("  \"{0}\" -> \"{1}\";\n", job.States[i - 1], job.States[i]);
                    if (string.Equals(request["show-kill"], "true", StringComparison.OrdinalIgnoreCase) && !Ended.Contains(job.Status))
                        graph.AppendFormat("  \"{0}\" -> \"KILLED\" [style=dashed];\n", job.Status);
                    return Response.Text(200, "text/vnd.graphviz", graph.Append("}\n").ToString());
                default:
                    return Error(400, "Unknown show " + request["show"] + ": info, definition, log or graph");
            }
        }

        private Response Act(Request request, Job job)
        {
            string action = request["action"];
            bool ended = Ended.Contains(job.Status);
            switch (action)
            {
                case "start":
                    if (job.Status != "PREP")
                        return Conflict(job, action);
                    Move(job, "RUNNING", "started");
                    break;
                case "suspend":
                    if (job.Status != "RUNNING" && job.Status != "PREP")
                        return Conflict(job, action);
                    Move(job, "SUSPENDED", "suspended");
                    break;
                case "resume":
                    if (job.Status != "SUSPENDED")
                        return Conflict(job, action);
                    Move(job, job.States[job.States.Count - 2], "resumed");
                    break;
                case "kill":
                    if (ended)
                        return Conflict(job, action);
                    Move(job, "KILLED", "killed");
                    break;
                case "dryrun":
                    job.Log.Add(Time(DateTime.UtcNow, "GMT") + " dryrun: " + job.AppPath + " would run as " + job.User);
                    break;
                case "change":
                    if (ended)
                        return Conflict(job, action);
                    if (!string.IsNullOrEmpty(request["value"]))
                    {
                        if (job.Kind == "wf")
                            return Error(400, "A workflow has no coordinator settings to change");
                        foreach (string term in request["value"].Split(';'))
                        {
                            string[] pair = term.Split(new[] { '=' }, 2);
                            if (pair.Length != 2 || !new[] { "endtime", "concurrency", "pausetime" }.Contains(pair[0]))
                                return Error(400, "Invalid change " + term + ": endtime, concurrency or pausetime=value");
                            job.Settings[pair[0]] = pair[1];
                        }
                        job.Log.Add(Time(DateTime.UtcNow, "GMT") + " changed " + request["value"]);
                    }
                    else if (request.Body.Length > 0)
                    {
                        Response refused = Reconfigure(request, job, "changed");
                        if (refused != null)
                            return refused;
                    }
                    else
                        return Error(400, "A change needs a value or a configuration");
                    break;
                case "rerun":
                    if (job.Kind != "wf")
                        return Error(400, "Only a workflow reruns with action=rerun");
                    if (!ended)
                        return Conflict(job, action);
                    if (request.Body.Length > 0)
                    {
                        Response refused = Reconfigure(request, job, "reconfigured");
                        if (refused != null)
                            return refused;
                    }
                    job.Finished = null;
                    Move(job, "RUNNING", "rerun");
                    break;
                case "coord-rerun":
                case "bundle-rerun":
                    if (job.Kind != (action == "coord-rerun" ? "coord" : "bundle"))
                        return Error(400, action + " is for a " + (action == "coord-rerun" ? "coordinator" : "bundle") + " only");
                    string scope = request[action == "coord-rerun" ? "scope" : "coord-scope"];
                    if (string.IsNullOrEmpty(scope) || (action == "coord-rerun" && request["type"] != "action" && request["type"] != "date"))
                        return Error(400, action + " needs a scope" + (action == "coord-rerun" ? " and a type, action or date" : ""));
                    if (job.Status == "PREP")
                        return Conflict(job, action);
                    job.Finished = null;
                    // Only moves the whole job back to RUNNING and records the scope in the log.
                    // Oozie instead reruns the coordinator or bundle actions that the scope
                    // selects.
                    Move(job, "RUNNING", string.Format("{0} scope={1} refresh={2} nocleanup={3}", action, scope, request["refresh"], request["nocleanup"]));
                    break;
                default:
                    return Error(400, "Unknown action " + action);
            }
            return Response.Json(200, Info(job, "GMT"));
        }

        private Response Reconfigure(Request request, Job job, string what)
        {
            string configuration = Encoding.UTF8.GetString(request.Body);
            try
            {
                Properties(configuration);
            }
            catch (XmlException ex)
            {
                return Error(400, "The configuration is not Hadoop configuration XML: " + ex.Message);
            }
            job.Configuration = configuration;
            job.Log.Add(Time(DateTime.UtcNow, "GMT") + " " + what + " with a new configuration");
            return null;
        }

        private static void Move(Job job, string status, string what)
        {
            job.Status = status;
            job.States.Add(status);
            if (status == "RUNNING" && job.Started == null)
                job.Started = DateTime.UtcNow;
            if (Ended.Contains(status))
                job.Finished = DateTime.UtcNow;
            job.Log.Add(Time(DateTime.UtcNow, "GMT") + " " + job.Id + " " + what + ": " + status);
        }

        private static string Field(Job job, string key)
        {
            return key == "id" ? job.Id : key == "name" ? job.AppName : key == "status" ? job.Status : key == "user" ? job.User : job.Kind;
        }

        private static Dictionary<string, object> Info(Job job, string timeZone)
        {
            return new Dictionary<string, object>
            {
                { "id", job.Id }, { "kind", job.Kind }, { "jobType", job.JobType }, { "appName", job.AppName },
                { "appPath", job.AppPath }, { "user", job.User }, { "status", job.Status },
                { "createdTime", Time(job.Created, timeZone) }, { "startTime", Time(job.Started, timeZone) },
                { "endTime", Time(job.Finished, timeZone) }, { "settings", job.Settings }
            };
        }

        private static Dictionary<string, string> Properties(string configuration)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(configuration);
            Dictionary<string, string> properties = new Dictionary<string, string>();
            foreach (XmlElement property in doc.SelectNodes("/configuration/property"))
                properties[property["name"].InnerText.Trim()] = property["value"] == null ? "" : property["value"].InnerText.Trim();
            return properties;
        }

        private static bool TimeZoneKnown(string id)
        {
            try
            {
                TimeZoneInfo.FindSystemTimeZoneById(id);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static string Time(DateTime? utc, string timeZone)
        {
            if (utc == null)
                return null;
            return TimeZoneInfo.ConvertTimeFromUtc(utc.Value, TimeZoneInfo.FindSystemTimeZoneById(timeZone)).ToString("ddd, dd MMM yyyy HH:mm:ss ", CultureInfo.InvariantCulture) + timeZone;
        }

        private static Response Conflict(Job job, string action)
        {
            return Error(409, string.Format("Job {0} is {1}: {2} is not allowed", job.Id, job.Status, action));
        }

        private static Response Error(int status, string message)
        {
            return Response.Json(status, new Dictionary<string, object> { { "error", message } });
        }
    }
}
