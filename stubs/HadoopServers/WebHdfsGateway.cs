// Stands in for a WebHDFS gateway, the HttpFS-style server at http://Host:Port/webhdfs/v1/. No package serves
// one, so this small working replacement keeps the files for real under a local root folder, keeps each
// path's permission, owner, group and replication in memory, and serves every operation that WebHDFSTask
// sends from the request it gets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace HadoopServers
{
    /// <summary>
    /// Serves WebHDFS REST requests under /webhdfs/v1 by mapping each HDFS path onto a file or
    /// folder beneath the local root. Permission, owner, group, replication and block size live
    /// only in a dictionary held in memory and keyed by HDFS path, so they are lost when the
    /// process ends. Answer checks the prefix and that op arrives by its HTTP method, then
    /// dispatches. RENAME and DELETE move or drop the entries of the path and everything beneath
    /// it, and Of fills in defaults for paths made outside the gateway.
    /// </summary>
    public class WebHdfsGateway : HttpServer
    {
        private const string Prefix = "/webhdfs/v1";

        private static readonly Dictionary<string, string> Methods = new Dictionary<string, string>
        {
            { "OPEN", "GET" }, { "GETFILESTATUS", "GET" }, { "LISTSTATUS", "GET" }, { "GETCONTENTSUMMARY", "GET" },
            { "GETFILECHECKSUM", "GET" }, { "GETHOMEDIRECTORY", "GET" }, { "CREATE", "PUT" }, { "MKDIRS", "PUT" },
            { "RENAME", "PUT" }, { "SETREPLICATION", "PUT" }, { "SETOWNER", "PUT" }, { "SETPERMISSION", "PUT" },
            { "APPEND", "POST" }, { "DELETE", "DELETE" }
        };

        private class Attributes
        {
            public string Permission, Owner, Group;
            public int Replication;
            public long BlockSize = 134217728;
        }

        private readonly string root;
        private readonly Dictionary<string, Attributes> attributes = new Dictionary<string, Attributes>();

        public WebHdfsGateway(string root)
        {
            this.root = Path.GetFullPath(root);
            Directory.CreateDirectory(this.root);
        }

        protected override Response Answer(Request request)
        {
            if (request.Path != Prefix && !request.Path.StartsWith(Prefix + "/"))
                return Error(404, "FileNotFoundException", "Not a WebHDFS path: " + request.Path);
            string path = "/" + request.Path.Substring(Prefix.Length).Trim('/');
            string op = (request["op"] ?? "").ToUpperInvariant();
            string method;
            if (!Methods.TryGetValue(op, out method) || method != request.Method)
                return Error(400, "IllegalArgumentException", string.Format("Invalid value for webhdfs parameter \"op\": {0} through {1}", op, request.Method));
            string local = Local(path);
            bool isFile = File.Exists(local), isDirectory = Directory.Exists(local);
            if (!isFile && !isDirectory && op != "CREATE" && op != "MKDIRS" && op != "GETHOMEDIRECTORY")
            {
                if (op == "RENAME" || op == "DELETE")
                    return Boolean(false);
                return Error(404, "FileNotFoundException", "File does not exist: " + path);
            }
            string user = request["user.name"];

            switch (op)
            {
                case "CREATE":
                    if (isDirectory || (isFile && request["overwrite"] != "true"))
                        return Error(403, "FileAlreadyExistsException", path + " already exists");
                    MakeDirectories(Parent(path), "755", user);
                    File.WriteAllBytes(local, request.Body);
                    // The group of a new file is always supergroup here, whereas HDFS gives a new
                    // file the group of its parent folder.
                    attributes[path] = new Attributes
                    {
                        Permission = request["permission"] ?? "644", Owner = user, Group = "supergroup",
                        Replication = int.Parse(request["replication"] ?? "3"),
                        BlockSize = long.Parse(request["blocksize"] ?? "134217728")
                    };
                    return Empty(201);

                case "APPEND":
                    if (!isFile)
                        return Error(404, "FileNotFoundException", path + " is not a file");
                    using (FileStream stream = new FileStream(local, FileMode.Append))
                        stream.Write(request.Body, 0, request.Body.Length);
                    return Empty(200);

                case "OPEN":
                    if (!isFile)
                        return Error(404, "FileNotFoundException", path + " is not a file");
                    byte[] content = File.ReadAllBytes(local);
                    long offset = long.Parse(request["offset"] ?? "0");
                    if (offset < 0 || offset > content.Length)
                        return Error(403, "IOException", string.Format("Offset={0} out of the range [0, {1}]", offset, content.Length));
                    long length = Math.Min(long.Parse(request["length"] ?? content.Length.ToString()), content.Length - offset);
                    return new Response(200, "application/octet-stream", content.Skip((int)offset).Take((int)length).ToArray());

                case "MKDIRS":
                    if (isFile)
                        return Boolean(false);
                    return Boolean(MakeDirectories(path, request["permission"] ?? "755", user));

                case "RENAME":
                    string destination = request["destination"];
                    if (destination == null || !destination.StartsWith("/"))
                        return Error(400, "IllegalArgumentException", "The destination must be an absolute path: " + destination);
                    destination = "/" + destination.Trim('/');
                    if (Directory.Exists(Local(destination)))
                        destination = (destination == "/" ? "" : destination) + "/" + Path.GetFileName(local);
                    string target = Local(destination);
                    if (path == "/" || File.Exists(target) || Directory.Exists(target) || !Directory.Exists(Path.GetDirectoryName(target))
                        || destination.StartsWith(path + "/"))
                        return Boolean(false);
                    if (isFile)
                        File.Move(local, target);
                    else
                        Directory.Move(local, target);
                    foreach (string key in attributes.Keys.Where(k => Within(k, path)).ToList())
                    {
                        attributes[destination + key.Substring(path.Length)] = attributes[key];
                        attributes.Remove(key);
                    }
                    return Boolean(true);

                case "DELETE":
                    if (path == "/" || (isDirectory && Directory.EnumerateFileSystemEntries(local).Any() && request["recursive"] != "true"))
                        return Boolean(false);
                    if (isFile)
                        File.Delete(local);
                    else
                        Directory.Delete(local, true);
                    foreach (string key in attributes.Keys.Where(k => Within(k, path)).ToList())
                        attributes.Remove(key);
                    return Boolean(true);

                case "SETPERMISSION":
                    // Permissions and owners are only stored and reported here, and no operation
                    // checks them; HDFS refuses access that a path's permission does not grant
                    // while permission checking is on, which is its default.
                    Of(path).Permission = request["permission"] ?? "755";
                    return Empty(200);

                case "SETOWNER":
                    if (string.IsNullOrEmpty(request["owner"]) && string.IsNullOrEmpty(request["group"]))
                        return Error(400, "IllegalArgumentException", "Both owner and group are empty");
                    Attributes owned = Of(path);
                    owned.Owner = string.IsNullOrEmpty(request["owner"]) ? owned.Owner : request["owner"];
                    owned.Group = string.IsNullOrEmpty(request["group"]) ? owned.Group : request["group"];
                    return Empty(200);

                case "SETREPLICATION":
                    if (isDirectory)
                        return Boolean(false);
                    Of(path).Replication = int.Parse(request["replication"] ?? "3");
                    return Boolean(true);

                case "GETFILESTATUS":
                    return Response.Json(200, new Dictionary<string, object> { { "FileStatus", Status(path, "") } });

                case "LISTSTATUS":
                    IEnumerable<object> statuses = isFile
                        ? new[] { Status(path, "") }
                        : Directory.EnumerateFileSystemEntries(local).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal)
                            .Select(name => Status((path == "/" ? "" : path) + "/" + name, name));
                    return Response.Json(200, new Dictionary<string, object>
                        { { "FileStatuses", new Dictionary<string, object> { { "FileStatus", statuses.ToList() } } } });

                case "GETCONTENTSUMMARY":
                    List<string> files = isFile ? new List<string> { local } : Directory.GetFiles(local, "*", SearchOption.AllDirectories).ToList();
                    return Response.Json(200, new Dictionary<string, object> { { "ContentSummary", new Dictionary<string, object>
                    {
                        { "directoryCount", isFile ? 0 : Directory.GetDirectories(local, "*", SearchOption.AllDirectories).Length + 1 },
                        { "fileCount", files.Count },
                        { "length", files.Sum(f => new FileInfo(f).Length) },
                        { "quota", -1 },
                        { "spaceConsumed", files.Sum(f => new FileInfo(f).Length * Of(HdfsPath(f)).Replication) },
                        { "spaceQuota", -1 }
                    } } });

                case "GETFILECHECKSUM":
                    if (!isFile)
                        return Error(404, "FileNotFoundException", path + " is not a file");
                    byte[] checksum;
                    // The checksum here is a plain MD5 of the whole content, 16 bytes long,
                    // whereas HDFS reports an MD5 of per-block MD5s of CRC32 chunk checksums, 28
                    // bytes long.
                    using (MD5 md5 = MD5.Create())
                        checksum = md5.ComputeHash(File.ReadAllBytes(local));
                    return Response.Json(200, new Dictionary<string, object> { { "FileChecksum", new Dictionary<string, object>
                        { { "algorithm", "MD5" }, { "bytes", BitConverter.ToString(checksum).Replace("-", "").ToLowerInvariant() }, { "length", checksum.Length } } } });

                default:    // GETHOMEDIRECTORY
                    return Response.Json(200, new Dictionary<string, object> { { "Path", "/user/" + user } });
            }
        }

        private string Local(string path)
        {
            return Path.Combine(root, path.TrimStart('/'));
        }

        private string HdfsPath(string local)
        {
            return "/" + local.Substring(root.Length).Trim(Path.DirectorySeparatorChar).Replace(Path.DirectorySeparatorChar, '/');
        }

        private static string Parent(string path)
        {
            int slash = path.LastIndexOf('/');
            return slash <= 0 ? "/" : path.Substring(0, slash);
        }

        private static bool Within(string key, string path)
        {
            return key == path || key.StartsWith(path + "/");
        }

        /// <summary>Makes the folder and its missing parents, each owned by the user; false where a file is in the way.</summary>
        private bool MakeDirectories(string path, string permission, string user)
        {
            if (path == "/" || Directory.Exists(Local(path)))
                return true;
            if (File.Exists(Local(path)) || !MakeDirectories(Parent(path), permission, user))
                return false;
            Directory.CreateDirectory(Local(path));
            attributes[path] = new Attributes { Permission = permission, Owner = user, Group = "supergroup" };
            return true;
        }

        /// <summary>The path's kept attributes; a path made outside the gateway gets the defaults.</summary>
        private Attributes Of(string path)
        {
            Attributes kept;
            if (!attributes.TryGetValue(path, out kept))
            {
                bool isFile = File.Exists(Local(path));
                kept = attributes[path] = new Attributes
                    { Permission = isFile ? "644" : "755", Owner = Environment.UserName, Group = "supergroup", Replication = isFile ? 3 : 0 };
            }
            return kept;
        }

        private Dictionary<string, object> Status(string path, string suffix)
        {
            string local = Local(path);
            bool isFile = File.Exists(local);
            FileSystemInfo info = isFile ? (FileSystemInfo)new FileInfo(local) : new DirectoryInfo(local);
            Attributes kept = Of(path);
            return new Dictionary<string, object>
            {
                { "accessTime", isFile ? Milliseconds(info.LastAccessTimeUtc) : 0 },
                { "blockSize", isFile ? kept.BlockSize : 0 },
                { "group", kept.Group },
                { "length", isFile ? ((FileInfo)info).Length : 0 },
                { "modificationTime", Milliseconds(info.LastWriteTimeUtc) },
                { "owner", kept.Owner },
                { "pathSuffix", suffix },
                { "permission", kept.Permission },
                { "replication", kept.Replication },
                { "type", isFile ? "FILE" : "DIRECTORY" }
            };
        }

        private static long Milliseconds(DateTime time)
        {
            return (long)(time - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
        }

        private static Response Empty(int status)
        {
            return new Response(status, "application/octet-stream", new byte[0]);
        }

        private static Response Boolean(bool value)
        {
            return Response.Text(200, "application/json", value ? "{\"boolean\":true}" : "{\"boolean\":false}");
        }

        private static Response Error(int status, string exception, string message)
        {
            return Response.Json(status, new Dictionary<string, object> { { "RemoteException", new Dictionary<string, object>
                { { "exception", exception }, { "message", message } } } });
        }
    }
}
