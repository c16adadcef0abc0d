/*
 * Runs a WebHDFS request as an SSIS control-flow task. It builds an HTTP URL from host, port, the
 * fixed path prefix, a remote HDFS path and query parameters chosen by the operation, then passes
 * that URL to one of four request helpers. The settings are plain fields that the designer shows
 * as properties and that LoadFromXML and SaveToXML store as attributes of one XML element.
 * Validate and Execute both call ValidationProperties first. Execute then resolves the local,
 * remote and rename paths into the underscore-prefixed fields, from literal properties or from
 * package variables, and the URL builder and helpers read those fields. Errors are reported with
 * FireError and returned as DTSExecResult.Failure instead of being thrown.
 */
using System;
using System.ComponentModel;
using System.Text;
using Microsoft.SqlServer.Dts.Runtime;
using System.Xml;
using System.Net;
using System.IO;
using System.Collections.Generic;

namespace GalbeNor.SqlServer.Hadoop
{
    /// <summary>
    /// Registers the class with the SSIS designer. UITypeName is an assembly-qualified type name
    /// for the editor, so its type, assembly name, version and token must match the editor assembly
    /// exactly or the designer cannot load it.
    /// </summary>
    [DtsTask(DisplayName = "Hadoop WebHDFS Task",
            UITypeName = "GalbeNor.SqlServer.Hadoop.HadoopWebHDFSTaskInterface, GalbeNor.SqlServer.Hadoop.HadoopWebHDFSTaskUI, Version=1.0.0.0, Culture=Neutral,PublicKeyToken=7e9b7af647c2b337",
            TaskType = "WebHDFSTask",
            IconResource = "GalbeNor.SqlServer.Hadoop.webhdfs.ico",
            TaskContact = "Hadoop WebHDFS Task; GalbeNor",
            Description = "Works with Hadoop WebHDFS gateway servers. Manage directories or download and upload data files. For example, files used in your data flow can be uploaded into Hadoop.",
            RequiredProductLevel = DTSProductLevel.None)]
    [LicenseProvider(typeof(RegistryLicenseProvider))]
    [System.Runtime.InteropServices.Guid("d066dd81-335d-4681-9d4a-4f09d05e7e3c")]
    public class WebHDFSTask : Task, Microsoft.SqlServer.Dts.Runtime.IDTSComponentPersist
    {
        #region StandardValues Converters

        /// <summary>
        /// Internal class
        /// </summary>
        internal class OperationPropertyConverter : StringConverter
        {
            //Fill in all of the values 
            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                // Returning true here and from GetStandardValuesExclusive makes the property grid
                // show a dropdown that accepts only the listed strings, not free text.
                return true;
            }

            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
            {
                return true;
            }

            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                // Every operation that the task performs is offered in this exclusive list.
                string[] data = new string[] { "OPEN", "GETFILESTATUS", "LISTSTATUS", "GETCONTENTSUMMARY", "GETFILECHECKSUM",
                    "GETHOMEDIRECTORY", "CREATE", "MKDIRS", "RENAME", "SETREPLICATION", "SETOWNER", "SETPERMISSION", "APPEND", "DELETE" };
                // These strings must match the case labels in the Operation setter, both switches
                // in Execute and the checks in ValidationProperties exactly, because all of them
                // compare with == and are case-sensitive.
                return new StandardValuesCollection(data);
            }
        }

        //Internal class
        protected internal class VariablesPropertyConverter : StringConverter
        {
            /// <summary>
            /// This list is static, so every property that uses this converter and every task
            /// instance in the process shares it. Nothing in this class adds entries, so the
            /// dropdown offers only whatever has been put into this public list.
            /// </summary>
            public static List<string> values = new List<string>();	// List for variables     

            //Fill in all of the values 
            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                return true;
            }

            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
            {
                return true;
            }

            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                // Sorting happens in place each time the grid asks for values, so the order of the
                // shared list itself changes. The default string comparer is culture-sensitive.
                values.Sort();
                return new StandardValuesCollection(values);
            }
        }

        #endregion	// StandardValues Converters

        #region Properties

        private string host = "";
        [Description("Specifies the WebHDFS host.")]
        [Browsable(true)]
        [Category("General")]
        public string Host
        {
            get { return host; }
            set { host = value; }
        }

        /// <summary>
        /// ValidationProperties rejects only 0. The value is written into the URL unchanged, with
        /// no range check.
        /// </summary>
        private int port = 14000;
        [Category("General")]
        [Description("Specifies the WebHDFS port.")]
        [Browsable(true)]
        public int Port
        {
            get { return port; }
            set { port = value; }
        }

        /// <summary>
        /// Assigning the field directly does not run the setter, so crudMethod keeps its own
        /// initializer until Operation is set through the property or LoadFromXML runs.
        /// </summary>
        private string operation = "OPEN";
        [Category("General")]
        [Description("Specifies the WebHDFS operation to perform.")]
        [TypeConverter(typeof(OperationPropertyConverter))]
        [Browsable(true)]
        public string Operation
        {
            get { return operation; }
            set
            {
                // The raw value is stored even when it is not a known operation. Execute then
                // fails in its default case.
                operation = value;
                // Maps each operation to the HTTP verb that UploadFiles, AppendFile and
                // BasicWebRequest send. Read-only operations map to GET, create and modify
                // operations to PUT, APPEND to POST and DELETE to DELETE. For example, setting
                // "RENAME" leaves crudMethod as "PUT", and any unrecognised string falls back to
                // "GET".
                switch (value)
                {
                    case "OPEN":
                        crudMethod = "GET";
                        break;
                    case "GETFILESTATUS":
                        crudMethod = "GET";
                        break;
                    case "LISTSTATUS":
                        crudMethod = "GET";
                        break;
                    case "GETCONTENTSUMMARY":
                        crudMethod = "GET";
                        break;
                    case "GETFILECHECKSUM":
                        crudMethod = "GET";
                        break;
                    case "GETHOMEDIRECTORY":
                        crudMethod = "GET";
                        break;
                    case "CREATE":
                        crudMethod = "PUT";
                        break;
                    case "MKDIRS":
                        crudMethod = "PUT";
                        break;
                    case "RENAME":
                        crudMethod = "PUT";
                        break;
                    case "SETREPLICATION":
                        crudMethod = "PUT";
                        break;
                    case "SETOWNER":
                        crudMethod = "PUT";
                        break;
                    case "SETPERMISSION":
                        crudMethod = "PUT";
                        break;
                    case "APPEND":
                        crudMethod = "POST";
                        break;
                    case "DELETE":
                        crudMethod = "DELETE";
                        break;
                    default:
                        crudMethod = "GET";
                        break;
                }
            }
        }

        private string pathPrefix = "/webhdfs/v1/";
        [Category("General")]
        [Description("Specifies the WebHDFS path prefix.")]
        [Browsable(true)]
        [ReadOnly(true)]
        public string PathPrefix
        {
            get { return pathPrefix; }
        }

        /// <summary>
        /// A new instance starts with this verb beside operation "OPEN". OPEN goes through
        /// DownloadFile, which never reads crudMethod, so the pair only matters once Operation is
        /// assigned.
        /// </summary>
        private string crudMethod = "PUT";
        [ReadOnly(true)]
        [Description("Specifies the HTTP CRUD operation to perform.")]
        [Browsable(true)]
        [Category("General")]
        public string CRUDMethod
        {
            // The getter derives the verb from operation on every read and ignores the crudMethod
            // field. After LoadFromXML restores a CRUDMethod attribute, the grid shows this
            // computed value, while the helpers send the stored field.
            get
            {
                switch (operation)
                {
                    case "OPEN":
                        return "GET";
                    case "GETFILESTATUS":
                        return "GET";
                    case "LISTSTATUS":
                        return "GET";
                    case "GETCONTENTSUMMARY":
                        return "GET";
                    case "GETFILECHECKSUM":
                        return "GET";
                    case "GETHOMEDIRECTORY":
                        return "GET";
                    case "CREATE":
                        return "PUT";
                    case "MKDIRS":
                        return "PUT";
                    case "RENAME":
                        return "PUT";
                    case "SETREPLICATION":
                        return "PUT";
                    case "SETOWNER":
                        return "PUT";
                    case "SETPERMISSION":
                        return "PUT";
                    case "APPEND":
                        return "POST";
                    case "DELETE":
                        return "DELETE";
                    default:
                        return "GET";
                }
            }
        }

        /// <summary>
        /// Relative HDFS path appended after pathPrefix. ValidationProperties requires it to be
        /// non-empty and to have no leading or trailing "/" or "\", for example "data/in.csv".
        /// </summary>
        private string remotePath = "";
        [Description("Specifies the path to the remote HDFS file.")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.All)]
        [Category("Remote Parameters")]
        public string RemotePath
        {
            get { return remotePath; }
            set { remotePath = value; }
        }

        private string remoteVariable = "";
        /// <summary>
        /// Hidden from the property grid by Browsable(false), unlike LocalVariable, so it can only
        /// be set in code, by an editor, or by LoadFromXML.
        /// </summary>
        [TypeConverter(typeof(VariablesPropertyConverter))]
        [Category("Remote Parameters")]
        [Description("Specifies the variable that contains the path to the remote HDFS file.")]
        [Browsable(false)]
        [RefreshProperties(RefreshProperties.All)]
        public string RemoteVariable
        {
            get { return remoteVariable; }
            set { remoteVariable = value; }
        }

        /// <summary>
        /// Chooses between remoteVariable and remotePath. Both Execute and ValidationProperties
        /// read it to decide where _remotePathSource comes from.
        /// </summary>
        private bool isRemotePathVariable;
        [Description("Indicates whether the remote HDFS path is stored in a variable.")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.All)]
        [Category("Remote Parameters")]
        public bool IsRemotePathVariable
        {
            get { return isRemotePathVariable; }
            set { isRemotePathVariable = value; }
        }

        /// <summary>
        /// Set only in Execute, from the variable named by localVariable. It is null when that
        /// variable is not found.
        /// </summary>
        private Variable _localVariableSource;

        /// <summary>
        /// Destination path for RENAME, sent as the destination query value. Unlike RemotePath, it
        /// may start with "/".
        /// </summary>
        private string renamePath = "";
        [Description("Specifies the HDFS file or directory to rename.")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.All)]
        [Category("Rename Parameters")]
        public string RenamePath
        {
            get { return renamePath; }
            set { renamePath = value; }
        }

        private string renameVariable = "";
        [TypeConverter(typeof(VariablesPropertyConverter))]
        [Category("Rename Parameters")]
        [Description("Specifies the variable that contains the HDFS file or directory to rename.")]
        [Browsable(false)]
        [RefreshProperties(RefreshProperties.All)]
        public string RenameVariable
        {
            get { return renameVariable; }
            set { renameVariable = value; }
        }

        private bool isRenamePathVariable;
        [Description("Indicates whether the rename HDFS path is stored in a variable.")]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.All)]
        [Category("Rename Parameters")]
        public bool IsRenamePathVariable
        {
            get { return isRenamePathVariable; }
            set { isRenamePathVariable = value; }
        }

        /// <summary>
        /// File that CREATE and APPEND read from and that OPEN and the other read operations write
        /// the response body into.
        /// </summary>
        private string localPath = "";
        [Description("Specifies the path to the local file to upload to HDFS.")]
        [Browsable(true)]
        [Category("Local Parameters")]
        [RefreshProperties(RefreshProperties.All)]
        public string LocalPath
        {
            get { return localPath; }
            set { localPath = value; }
        }
        
        private string localVariable = "";
        [TypeConverter(typeof(VariablesPropertyConverter))]
        [Description("Specifies the variable that contains the path of the local file.")]
        [Browsable(true)]
        [Category("Local Parameters")]
        [RefreshProperties(RefreshProperties.All)]
        public string LocalVariable
        {
            get { return localVariable; }
            set { localVariable = value; }
        }

        private bool isLocalPathVariable;
        [Description("Indicates whether the local path is stored in a variable.")]
        [Browsable(true)]
        [Category("Local Parameters")]
        public bool IsLocalPathVariable
        {
            get { return isLocalPathVariable; }
            set { isLocalPathVariable = value; }
        }
        /// <summary>
        /// These resolved values hold the paths for the current run. Execute overwrites all three
        /// before building the URL, and ValidationProperties also overwrites the remote and rename
        /// values when those come from variables.
        /// </summary>
        private string _localPathSource = "";

        private string _remotePathSource = "";
        private Variable _remoteVariableSource;
        
        private string _renamePathSource = "";
        private Variable _renameVariableSource;

        /// <summary>
        /// Always sent in the OPEN URL, even when it is 0. Only negative values fail validation.
        /// </summary>
        private int offset = 0;
        [Description("Specifies the starting byte position.")]
        [Browsable(true)]
        [Category("Options")]
        public int Offset
        {
            get { return offset; }
            set { offset = value; }
        }

        /// <summary>
        /// Sent as the length parameter of OPEN. A value of 0 removes "&amp;length=0" from the URL,
        /// so the server applies its own default.
        /// </summary>
        private int bytes = 0;
        [Description("Specifies the number of bytes to be processed.")]
        [Browsable(true)]
        [Category("Options")]
        public int Bytes
        {
            get { return bytes; }
            set { bytes = value; }
        }

        /// <summary>
        /// A value of 0 means "omit". CREATE, APPEND and OPEN strip "&amp;buffersize=0" from their
        /// URLs. Negative values fail validation for those operations.
        /// </summary>
        private long bufferSize = 0;
        [Browsable(true)]
        [Category("Options")]
        [Description("Specifies the size of the buffer used in transferring data.")]
        public long BufferSize
        {
            get { return bufferSize; }
            set { bufferSize = value; }
        }

        /// <summary>
        /// Used only by CREATE. A value of 0 is stripped from the URL and negative values fail
        /// validation.
        /// </summary>
        private int blockSize = 0;
        [Description("Specifies the block size of a file.")]
        [Browsable(true)]
        [Category("Options")]
        public int BlockSize
        {
            get { return blockSize; }
            set { blockSize = value; }
        }

        private string userName = "";
        [Description("Specifies the Hadoop user who has permission to perform the operation.")]
        [Browsable(true)]
        [Category("Query Parameters")]
        public string Username
        {
            get { return userName; }
            set { userName = value; }
        }

        /// <summary>
        /// Kept as a decimal int whose digits are written into the URL unchanged, so 755 produces
        /// "permission=755". ValidationProperties checks that the digits read as octal.
        /// </summary>
        private int permission = 755;
        [Description("Specifies the WebHDFS file or directory permission level.")]
        [Browsable(true)]
        [Category("Query Parameters")]
        public int Permission
        {
            get { return permission; }
            set { permission = value; }
        }

        /// <summary>
        /// Sent as overwrite=true or overwrite=false for CREATE. Execute lowercases the "True" or
        /// "False" text that bool.ToString returns.
        /// </summary>
        private bool overwriteFlag;
        [Description("Indicates whether or not to overwrite the existing file.")]
        [Browsable(true)]
        [Category("Query Parameters")]
        public bool OverwriteFlag
        {
            get { return overwriteFlag; }
            set { overwriteFlag = value; }
        }

        /// <summary>
        /// Sent as recursive=true or recursive=false for DELETE, lowercased in the same way as the
        /// overwrite flag.
        /// </summary>
        private bool recursiveFlag;
        [Description("Indicates whether or not to perform a recursive deletion of the directory.")]
        [Browsable(true)]
        [Category("Query Parameters")]
        public bool RecursiveFlag
        {
            get { return recursiveFlag; }
            set { recursiveFlag = value; }
        }

        /// <summary>
        /// Owner and Group are sent only for SETOWNER, and ValidationProperties requires both to be
        /// non-empty for that operation.
        /// </summary>
        private string owner = "";
        [Description("Specifies the username who is the owner of a file/directory.")]
        [Browsable(false)]
        [Category("Query Parameters")]
        public string Owner
        {
            get { return owner; }
            set { owner = value; }
        }

        private string group = "";
        [Description("Specifies the group who is the owner of a file/directory.")]
        [Browsable(false)]
        [Category("Query Parameters")]
        public string Group
        {
            get { return group; }
            set { group = value; }
        }

        /// <summary>
        /// A value of 0 is stripped from the CREATE URL but sent literally as replication=0 for
        /// SETREPLICATION. Validation rejects only negative values.
        /// </summary>
        private int replication;
        [Description("Specifies the number of replications of a file.")]
        [Browsable(false)]
        [Category("Query Parameters")]
        public int Replication
        {
            get { return replication; }
            set { replication = value; }
        }

        #endregion	// Properties
        /// <summary>
        /// All defaults come from the field initializers; the constructor sets nothing itself.
        /// </summary>
        public WebHDFSTask()
        {

        }

        #region Version Property

        /// <summary>
        /// Reads the file-version resource of the assembly file this code runs from. A missing
        /// resource gives a null FileVersion.
        /// </summary>
        public string Version
        {
            get
            {
                System.Diagnostics.FileVersionInfo fv;
                fv = System.Diagnostics.FileVersionInfo.GetVersionInfo(
                    System.Reflection.Assembly.GetExecutingAssembly().Location);
                return fv.FileVersion;
            }
        }

        #endregion // Version Property


        #region Design-Time and Run-Time
        /// <summary>
        /// Override InitializeTask if the task needs to be aware of more than just the connection manager.
        /// </summary>
        /// <param name="connections">COM based runtime connections from the package</param>
        /// <param name="variableDispenser">Variable dispenser from the package</param>
        /// <param name="componentEvents">Events</param>
        /// <param name="log">Log</param>
        /// <param name="eventInfos">Event info</param>
        /// <param name="logEntryInfos">Log entries wrapped in an object that is IDTSLogEntries</param>
        /// <param name="refTracker">Tracker for object allocations and disposals</param>
        public override void InitializeTask(Connections connections,
                                            VariableDispenser variableDispenser,
                                            Microsoft.SqlServer.Dts.Runtime.IDTSInfoEvents componentEvents,
                                            Microsoft.SqlServer.Dts.Runtime.IDTSLogging log,
                                            EventInfos eventInfos,
                                            LogEntryInfos logEntryInfos,
                                            ObjectReferenceTracker refTracker)
        {
            // The base call must run first. LicenseManager.Validate throws a LicenseException when
            // the provider named by the LicenseProvider attribute grants no license, which stops
            // initialization. The license it returns is kept so Dispose can release it.
            base.InitializeTask(connections, variableDispenser, componentEvents, log, eventInfos, logEntryInfos, refTracker);

            // Force a license validation.
            this.license = LicenseManager.Validate(typeof(WebHDFSTask), this);
        }

        /// <summary>
        /// Validate is called at component load time (when the model is opened) and after edits.
        ///    Examine the value of the ExecutionResults property to check the validation outcome.
        ///    Any error check that does not require entering the Execute method is appropriate in Validate.
        /// </summary>
        public override DTSExecResult Validate(Connections connections,
                                               VariableDispenser variableDispenser,
                                               IDTSComponentEvents componentEvents,
                                               IDTSLogging log)
        {
            // Only the configuration is checked here; no request is sent. ValidationProperties
            // reports its own errors, and this catch handles anything it lets escape.
            try
            {
                if (!ValidationProperties(connections, variableDispenser, componentEvents, log))
                    return DTSExecResult.Failure;
                
                return DTSExecResult.Success;

            }
            catch (Exception ex)
            {
                componentEvents.FireError(0, "HadoopWebHDFSTask", ex.Message, "", 0);
                return DTSExecResult.Failure;
            }

        }

        /// <summary>
        /// Perform the work of the component here
        /// </summary>
        public override DTSExecResult Execute(Connections cons,
                                              VariableDispenser vars,
                                              IDTSComponentEvents componentEvents,
                                              IDTSLogging log,
                                              object txn)
        {


            // Order matters: validation, then path resolution into the underscore fields, then URL
            // building, then dispatch to a helper that reads those fields and crudMethod.
            try
            {
                // Running the checks again means a package executed without a prior Validate still
                // gets them. They also resolve the remote and rename variables once more against
                // the current dispenser.
                if (!ValidationProperties(cons, vars, componentEvents, log))
                    return DTSExecResult.Failure;

                #region Get the source property

                // A variable that cannot be found gives a null Variable, which GetFilePathSource
                // turns into "". The failure then surfaces later at the file or web call.
                if (IsLocalPathVariable)
                {
                    _localVariableSource = FindVariable(vars, localVariable, componentEvents);
                    // The same object is passed as both arguments. A variable whose value is not a
                    // string makes the cast throw InvalidCastException, which the catch below
                    // reports.
                    _localPathSource = GetFilePathSource(_localVariableSource, _localVariableSource);
                }
                else
                {
                    _localPathSource = localPath;
                }

                // Same resolution as the local path. The result is the relative HDFS path that is
                // joined after pathPrefix.
                if (IsRemotePathVariable)
                {
                    _remoteVariableSource = FindVariable(vars, remoteVariable, componentEvents);
                    _remotePathSource = GetFilePathSource(_remoteVariableSource, _remoteVariableSource);
                }
                else
                {
                    _remotePathSource = remotePath;
                }

                // Resolved for every operation, but the value is used only in the RENAME URL.
                if (IsRenamePathVariable)
                {
                    _renameVariableSource = FindVariable(vars, renameVariable, componentEvents);
                    _renamePathSource = GetFilePathSource(_renameVariableSource, _renameVariableSource);
                }
                else
                {
                    _renamePathSource = renamePath;
                }

                    

                #endregion

                #region Determine the URL
                // string.Format inserts the values as plain text and nothing here URL-encodes
                // them, so paths, user names, owner and group must already be valid inside a URL.
                Uri url;

                switch (operation)
                {
                    case "CREATE":
                        // Zero-valued optional parameters are removed by exact substring
                        // replacement after formatting. For example, blockSize 0, bufferSize 4096
                        // and replication 0 leave "...&permission=755&buffersize=4096". A non-zero
                        // int never starts with 0, so these replacements cannot cut into a real
                        // value.
                        url = new Uri(string.Format("http://{0}:{1}{2}{3}?op={4}&user.name={5}&overwrite={6}&permission={7}&blocksize={8}&buffersize={9}&replication={10}"
                            , host
                            , port
                            , pathPrefix
                            , _remotePathSource
                            , operation
                            , userName
                            , overwriteFlag.ToString().ToLower()
                            , permission
                            , blockSize
                            , bufferSize
                            , replication).Replace("&blocksize=0", "").Replace("&buffersize=0", "").Replace("&replication=0", ""));
                        break;

                    // The bytes to append are sent in the body by AppendFile, not in the URL. Only
                    // the buffer size is optional here.
                    case "APPEND":
                        url = new Uri(string.Format("http://{0}:{1}{2}{3}?op={4}&user.name={5}&buffersize={6}"
                            , host
                            , port
                            , pathPrefix
                            , _remotePathSource
                            , operation
                            , userName
                            , bufferSize).Replace("&buffersize=0", ""));


                        break;

                    // The permission is sent as written, for example permission=755.
                    case "MKDIRS":
                        url = new Uri(string.Format("http://{0}:{1}{2}{3}?op={4}&user.name={5}&permission={6}"
                            , host
                            , port
                            , pathPrefix
                            , _remotePathSource
                            , operation
                            , userName
                            , permission));

                        break;

                    // Without the recursive flag set, recursive=false is sent.
                    case "DELETE":
                        url = new Uri(string.Format("http://{0}:{1}{2}{3}?op={4}&user.name={5}&recursive={6}"
                            , host
                            , port
                            , pathPrefix
                            , _remotePathSource
                            , operation
                            , userName
                            , recursiveFlag.ToString().ToLower()));

                        break;

                    // The offset stays in the URL even when it is 0, while a zero length or buffer
                    // size is removed. For example, offset 0, bytes 100 and bufferSize 0 give
                    // "&offset=0&length=100".
                    case "OPEN":
                        url = new Uri(string.Format("http://{0}:{1}{2}{3}?op={4}&user.name={5}&offset={6}&length={7}&buffersize={8}"
                            , host
                            , port
                            , pathPrefix
                            , _remotePathSource
                            , operation
                            , userName
                            , offset
                            , bytes
                            , bufferSize).Replace("&length=0", "").Replace("&buffersize=0", ""));
                        break;

                    case "GETFILESTATUS":
                        url = new Uri(string.Format("http://{0}:{1}{2}{3}?op={4}&user.name={5}"
                            , host
                            , port
                            , pathPrefix
                            , _remotePathSource
                            , operation
                            , userName));
                        break;

                    case "LISTSTATUS":
                        url = new Uri(string.Format("http://{0}:{1}{2}{3}?op={4}&user.name={5}"
                            , host
                            , port
                            , pathPrefix
                            , _remotePathSource
                            , operation
                            , userName));

                        break;

                    case "GETCONTENTSUMMARY":
                        url = new Uri(string.Format("http://{0}:{1}{2}{3}?op={4}&user.name={5}"
                            , host
                            , port
                            , pathPrefix
                            , _remotePathSource
                            , operation
                            , userName));

                        break;

                    case "GETFILECHECKSUM":
                        url = new Uri(string.Format("http://{0}:{1}{2}{3}?op={4}&user.name={5}"
                            , host
                            , port
                            , pathPrefix
                            , _remotePathSource
                            , operation
                            , userName));
                        break;

                    // No remote path is inserted, so the URL ends in the prefix followed directly
                    // by "?op=".
                    case "GETHOMEDIRECTORY":
                        url = new Uri(string.Format("http://{0}:{1}{2}?op={3}&user.name={4}"
                            , host
                            , port
                            , pathPrefix
                            , operation
                            , userName));
                        break;

                    case "SETPERMISSION":
                        url = new Uri(string.Format("http://{0}:{1}{2}{3}?op={4}&user.name={5}&permission={6}"
                            , host
                            , port
                            , pathPrefix
                            , _remotePathSource
                            , operation
                            , userName
                            , permission));
                        break;

                    // The destination value is inserted after the query key exactly as resolved.
                    // For example, remote "a/b.txt" and rename "/a/c.txt" give
                    // "...a/b.txt?op=RENAME&user.name=u&destination=/a/c.txt".
                    case "RENAME":
                        url = new Uri(string.Format("http://{0}:{1}{2}{3}?op={4}&user.name={5}&destination={6}"
                            , host
                            , port
                            , pathPrefix
                            , _remotePathSource
                            , operation
                            , userName
                            , _renamePathSource));
                        break;

                    case "SETOWNER":
                        url = new Uri(string.Format("http://{0}:{1}{2}{3}?op={4}&user.name={5}&owner={6}&group={7}"
                            , host
                            , port
                            , pathPrefix
                            , _remotePathSource
                            , operation
                            , userName
                            , owner
                            , group));
                        break;

                    case "SETREPLICATION":
                        url = new Uri(string.Format("http://{0}:{1}{2}{3}?op={4}&user.name={5}&replication={6}"
                            , host
                            , port
                            , pathPrefix
                            , _remotePathSource
                            , operation
                            , userName
                            , replication));
                        break;

                    // Returns failure without firing an error event, unlike the validation
                    // failures.
                    default:
                        return DTSExecResult.Failure;
                }
                #endregion

                // For any operation other than those listed, the previous switch has already
                // returned, so the default below only repeats that result.
                switch (operation)
                {
                    case "CREATE":
                        if (UploadFiles(componentEvents, log, url))
                            return DTSExecResult.Success;
                        else
                            return DTSExecResult.Failure;

                    // AppendFile sends the local file contents as the body of a POST to the built
                    // URL.
                    case "APPEND":
                        if (AppendFile(componentEvents, log, url))
                            return DTSExecResult.Success;
                        else
                            return DTSExecResult.Failure;

                    // These operations send no body; BasicWebRequest checks only the response
                    // text.
                    case "MKDIRS":
                    case "DELETE":
                    case "SETPERMISSION":
                    case "RENAME":
                    case "SETOWNER":
                    case "SETREPLICATION":
                        if (BasicWebRequest(componentEvents, log, url))
                            return DTSExecResult.Success;
                        else
                            return DTSExecResult.Failure;

                    // Each of these read operations saves the HTTP response body to the local
                    // path. For the status, listing, summary, checksum and home-directory
                    // operations, that saved body is the server's reply rather than file data.
                    case "OPEN":
                    case "GETFILESTATUS":
                    case "LISTSTATUS":
                    case "GETCONTENTSUMMARY":
                    case "GETFILECHECKSUM":
                    case "GETHOMEDIRECTORY":
                        if (DownloadFile(componentEvents, log, url))
                            return DTSExecResult.Success;
                        else
                            return DTSExecResult.Failure;

                    default:
                        return DTSExecResult.Failure;
                }


            }
            catch (Exception ex)
            {
                componentEvents.FireError(0, "HadoopWebHDFSTask", ex.Message, "", 0);
                return DTSExecResult.Failure;
            }

        }

        /// <summary>
        /// This method is called when this instance of the task is loaded
        /// from the persisted state of the package, other than loading from the 
        /// package itself.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="infoEvents">The info events.</param>
        void IDTSComponentPersist.LoadFromXML(XmlElement node, Microsoft.SqlServer.Dts.Runtime.IDTSInfoEvents infoEvents)
        {
            // Accepts only an element with the name that SaveToXML writes.
            if (node.Name != "HadoopWebHDFSTask")
                throw new Exception(string.Format("Unexpected task element when loading task - {0}.", "HadoopTask"));

            //Load task properties.
            host = node.Attributes.GetNamedItem("Host").Value;
            // Every attribute must be present. GetNamedItem returns null for a missing one, and
            // reading .Value then throws a NullReferenceException that reaches the caller. The
            // Convert calls accept the text produced by int.ToString and bool.ToString in
            // SaveToXML.
            port = Convert.ToInt32(node.Attributes.GetNamedItem("Port").Value);
            pathPrefix = node.Attributes.GetNamedItem("PathPrefix").Value;
            // Operation and CRUDMethod are assigned straight to their fields, bypassing the
            // setter. The stored verb is therefore the one the helpers send after loading.
            operation = node.Attributes.GetNamedItem("Operation").Value;
            crudMethod = node.Attributes.GetNamedItem("CRUDMethod").Value;
            
            localPath = node.Attributes.GetNamedItem("LocalPath").Value;
            localVariable = node.Attributes.GetNamedItem("LocalVariable").Value;
            isLocalPathVariable = Convert.ToBoolean(node.Attributes.GetNamedItem("IsLocalPathVariable").Value);

            remotePath = node.Attributes.GetNamedItem("RemotePath").Value;
            remoteVariable = node.Attributes.GetNamedItem("RemoteVariable").Value;
            isRemotePathVariable = Convert.ToBoolean(node.Attributes.GetNamedItem("IsRemotePathVariable").Value);

            renamePath = node.Attributes.GetNamedItem("RenamePath").Value;
            renameVariable = node.Attributes.GetNamedItem("RenameVariable").Value;
            isRenamePathVariable = Convert.ToBoolean(node.Attributes.GetNamedItem("IsRenamePathVariable").Value);

            blockSize = Convert.ToInt32(node.Attributes.GetNamedItem("BlockSize").Value);
            bufferSize = Convert.ToInt64(node.Attributes.GetNamedItem("BufferSize").Value);
            bytes = Convert.ToInt32(node.Attributes.GetNamedItem("Bytes").Value);
            offset = Convert.ToInt32(node.Attributes.GetNamedItem("Offset").Value);
            
            replication = Convert.ToInt32(node.Attributes.GetNamedItem("Replication").Value);
            owner = node.Attributes.GetNamedItem("Owner").Value;
            group = node.Attributes.GetNamedItem("Group").Value;
            userName = node.Attributes.GetNamedItem("Username").Value;
            permission = Convert.ToInt32(node.Attributes.GetNamedItem("Permission").Value);
            overwriteFlag = Convert.ToBoolean(node.Attributes.GetNamedItem("OverwriteFlag").Value);
            recursiveFlag = Convert.ToBoolean(node.Attributes.GetNamedItem("RecursiveFlag").Value);
          
        }

        /// <summary>
        /// This method is called when this instance of the task is to save its
        /// state into the package.
        /// </summary>
        /// <param name="doc">The XML document that is used as storage</param>
        /// <param name="infoEvents">The info events.</param>
        void IDTSComponentPersist.SaveToXML(XmlDocument doc, Microsoft.SqlServer.Dts.Runtime.IDTSInfoEvents infoEvents)
        {
            // The element is created empty, filled with one attribute per setting, and then
            // appended to the document.
            XmlElement taskElement = doc.CreateElement(string.Empty, "HadoopWebHDFSTask", string.Empty);

            // Save the project properties as attributes of the task element.
            
            XmlAttribute attribute = doc.CreateAttribute(string.Empty, "Host", string.Empty);
            // Each string field is read with ToString, so a null value here throws
            // NullReferenceException. String properties must hold at least "" before saving.
            attribute.Value = host.ToString();
            taskElement.Attributes.Append(attribute);

            attribute = doc.CreateAttribute(string.Empty, "Port", string.Empty);
            attribute.Value = port.ToString();
            taskElement.Attributes.Append(attribute);

            attribute = doc.CreateAttribute(string.Empty, "Operation", string.Empty);
            attribute.Value = operation.ToString();
            taskElement.Attributes.Append(attribute);

            attribute = doc.CreateAttribute(string.Empty, "PathPrefix", string.Empty);
            attribute.Value = pathPrefix.ToString();
            taskElement.Attributes.Append(attribute);

            attribute = doc.CreateAttribute(string.Empty, "CRUDMethod", string.Empty);
            attribute.Value = crudMethod.ToString();
            taskElement.Attributes.Append(attribute);

            attribute = doc.CreateAttribute(string.Empty, "RemotePath", string.Empty);
            attribute.Value = remotePath.ToString();
            taskElement.Attributes.Append(attribute);

            attribute = doc.CreateAttribute(string.Empty, "RemoteVariable", string.Empty);
            attribute.Value = remoteVariable.ToString();
            taskElement.Attributes.Append(attribute);
            
            attribute = doc.CreateAttribute(string.Empty, "IsRemotePathVariable", string.Empty);
            // bool.ToString writes "True" or "False", which Convert.ToBoolean in LoadFromXML reads
            // back.
            attribute.Value = isRemotePathVariable.ToString();
            taskElement.Attributes.Append(attribute);

            attribute = doc.CreateAttribute(string.Empty, "RenamePath", string.Empty);
            attribute.Value = renamePath.ToString();
            taskElement.Attributes.Append(attribute);

            attribute = doc.CreateAttribute(string.Empty, "RenameVariable", string.Empty);
            attribute.Value = renameVariable.ToString();
            taskElement.Attributes.Append(attribute);

            attribute = doc.CreateAttribute(string.Empty, "IsRenamePathVariable", string.Empty);
            attribute.Value = isRenamePathVariable.ToString();
            taskElement.Attributes.Append(attribute);

            attribute = doc.CreateAttribute(string.Empty, "LocalPath", string.Empty);
            attribute.Value = localPath.ToString();
            taskElement.Attributes.Append(attribute);

            attribute = doc.CreateAttribute(string.Empty, "LocalVariable", string.Empty);
            attribute.Value = localVariable.ToString();
            taskElement.Attributes.Append(attribute);

            attribute = doc.CreateAttribute(string.Empty, "IsLocalPathVariable", string.Empty);
            attribute.Value = isLocalPathVariable.ToString();
            taskElement.Attributes.Append(attribute);
             
            attribute = doc.CreateAttribute(string.Empty, "Username", string.Empty);
            attribute.Value = userName.ToString();
            taskElement.Attributes.Append(attribute);

            attribute = doc.CreateAttribute(string.Empty, "OverwriteFlag", string.Empty);
            attribute.Value = overwriteFlag.ToString();
            taskElement.Attributes.Append(attribute);

            attribute = doc.CreateAttribute(string.Empty, "RecursiveFlag", string.Empty);
            attribute.Value = recursiveFlag.ToString();
            taskElement.Attributes.Append(attribute);

            attribute = doc.CreateAttribute(string.Empty, "Permission", string.Empty);
            attribute.Value = permission.ToString();
            taskElement.Attributes.Append(attribute);

            attribute = doc.CreateAttribute(string.Empty, "Owner", string.Empty);
            attribute.Value = owner.ToString();
            taskElement.Attributes.Append(attribute);

            attribute = doc.CreateAttribute(string.Empty, "Group", string.Empty);
            attribute.Value = group.ToString();
            taskElement.Attributes.Append(attribute);

            attribute = doc.CreateAttribute(string.Empty, "Replication", string.Empty);
            attribute.Value = replication.ToString();
            taskElement.Attributes.Append(attribute);

            attribute = doc.CreateAttribute(string.Empty, "BlockSize", string.Empty);
            attribute.Value = blockSize.ToString();
            taskElement.Attributes.Append(attribute);

            attribute = doc.CreateAttribute(string.Empty, "BufferSize", string.Empty);
            attribute.Value = bufferSize.ToString();
            taskElement.Attributes.Append(attribute);

            attribute = doc.CreateAttribute(string.Empty, "Bytes", string.Empty);
            attribute.Value = bytes.ToString();
            taskElement.Attributes.Append(attribute);
            
            attribute = doc.CreateAttribute(string.Empty, "Offset", string.Empty);
            attribute.Value = offset.ToString();
            taskElement.Attributes.Append(attribute);

            // The element becomes a direct child of the document, so the document passed in must
            // not already have a root element.
            doc.AppendChild(taskElement);

        }

        #endregion

        #region Helper functions

        /// <summary>
        /// Find the variable from the variable dispenser.
        /// </summary>
        /// <param name="variableDispenser">Variable dispenser</param>
        /// <param name="variableQualifiedName">Variable qualified name</param>
        /// <param name="componentEvents">Events</param>
        private Variable FindVariable(VariableDispenser variableDispenser, string variableQualifiedName, IDTSComponentEvents componentEvents)
        {
            // Returns null when the dispenser does not know the name. Otherwise it locks the
            // variable for reading, copies out the reference, and unlocks before returning. Only
            // the reference is returned, not the value.
            Variable variable = null;

            if (variableDispenser.Contains(variableQualifiedName))
            {
                Variables vars = null;
                variableDispenser.LockOneForRead(variableQualifiedName, ref vars);
                if (vars != null)
                {
                    foreach (Variable candidate in vars)
                    {
                        // Only an exact, case-sensitive match on QualifiedName is taken. If the
                        // stored name differs in form, for example by missing its namespace, the
                        // result stays null. When several entries match, the last one wins.
                        if (candidate.QualifiedName == variableQualifiedName)
                        {
                            variable = candidate;
                        }
                    }
                }
                // Releases the read lock taken by LockOneForRead. Without it, later locks on the
                // same variable in the package would wait.
                vars.Unlock();
            }
            return variable;
        }

        /// <summary>
        /// Check the input property.
        /// </summary>
        /// <param name="selectedVariable">Selected variable</param>
        /// <param name="variable">Variable whose value is read</param>
        /// <returns>File path</returns>
        private string GetFilePathSource(Variable selectedVariable, Variable variable)
        {
            // The first argument only decides between null and non-null; the value is read from
            // the second. Every caller passes the same object twice. A null variable value gives a
            // null path rather than "".
            if (selectedVariable != null)
            {
                return (string)variable.Value;
            }
            return "";
        }

        private bool UploadFiles(IDTSComponentEvents componentEvents, Microsoft.SqlServer.Dts.Runtime.IDTSLogging log, Uri url)
        {
            try
            {
                
                // The client is disposed when the using block ends, whether the upload succeeds or
                // throws.
                using (ExtendedWebClient client = new ExtendedWebClient())
                {
                    client.Headers.Add("Content-Type", "application/octet-stream");

                    // Sends the file at _localPathSource using crudMethod as the verb (PUT for
                    // CREATE). Execute must have set _localPathSource before this call.
                    client.UploadFile(url, crudMethod, _localPathSource);
                }
                return true;
            }
            catch (WebException ex)
            {
                componentEvents.FireError(0, "HadoopWebHDFSTask", ex.Message, "", 0);
                return false;
            }
            catch (Exception ex)
            {
                componentEvents.FireError(0, "HadoopWebHDFSTask", ex.Message, "", 0);
                return false;
            }
        }

        private bool AppendFile(IDTSComponentEvents componentEvents, Microsoft.SqlServer.Dts.Runtime.IDTSLogging log, Uri url)
        {
            // The request is created outside the try, so an exception from WebRequest.Create goes
            // to Execute's catch instead of the catches in this method.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            string retString;
            bool ret = true;

            try
            {
                request.Method = crudMethod;
                request.ContentType = "application/octet-stream";
                // Redirects are followed automatically, up to 10000 hops. Both timeouts are
                // infinite, so a large body or a slow server does not abort the request.
                request.AllowAutoRedirect = true;
                request.MaximumAutomaticRedirections = 10000;
                request.ReadWriteTimeout = System.Threading.Timeout.Infinite;
                request.Timeout = System.Threading.Timeout.Infinite;
                
                FileInfo fileInfo = new FileInfo(_localPathSource);

                long fileLength = fileInfo.Length;

                using FileStream fileStream = new FileStream(_localPathSource, FileMode.Open, FileAccess.Read);

                BinaryReader binaryReader = new BinaryReader(fileStream);

                // The whole file is read into one array with an int count, so the file must be
                // small enough for its length to fit in an int and for the array to fit in memory.
                byte[] fileContents = binaryReader.ReadBytes((int)fileLength);

                // The file is closed before any network work starts, so it is not held open while
                // the request waits.
                binaryReader.Close();

                fileStream.Close();

                fileStream.Dispose();

                using Stream requestStream = request.GetRequestStream();

                BinaryWriter binaryWriter = new BinaryWriter(requestStream);

                binaryWriter.Write(fileContents);

                // Closing the writer closes the request stream and completes the body, which must
                // happen before GetResponse.
                binaryWriter.Close();
                
                using HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                Stream responseStream = response.GetResponseStream();

                StreamReader sr = new StreamReader(responseStream, Encoding.UTF8);

                retString = sr.ReadToEnd();

                // The reply is compared as exact text. Only that false literal counts as failure;
                // any other body, including an empty one, counts as success. A non-success HTTP
                // status throws a WebException, which the catch below reports.
                switch (retString)
                {
                    case "{\"boolean\":false}":
                        ret = false;
                        break;
                    default:
                        ret = true;
                        break;
                }
                
                response.Close();
                
                return ret;
            }
            catch (WebException ex)
            {
                componentEvents.FireError(0, "HadoopWebHDFSTask", ex.Message, "", 0);
                return false;
            }
            catch (Exception ex)
            {
                componentEvents.FireError(0, "HadoopWebHDFSTask", ex.Message, "", 0);
                return false;
            }
        }

        private bool DownloadFile(IDTSComponentEvents componentEvents, Microsoft.SqlServer.Dts.Runtime.IDTSLogging log, Uri url)
        {

            try
            {
                // WebClient.DownloadFile issues a GET and writes the response body to
                // _localPathSource, creating the file or replacing an existing one.
                using (ExtendedWebClient client = new ExtendedWebClient())
                {
                    client.Headers.Add("Content-Type", "application/octet-stream");

                    client.DownloadFile(url, _localPathSource);
                }
                return true;
            }
            catch (WebException ex)
            {
                componentEvents.FireError(0, "HadoopWebHDFSTask", ex.Message, "", 0);
                return false;
            }
            catch (Exception ex)
            {
                componentEvents.FireError(0, "HadoopWebHDFSTask", ex.Message, "", 0);
                return false;
            }
        }

        private bool BasicWebRequest(IDTSComponentEvents componentEvents, Microsoft.SqlServer.Dts.Runtime.IDTSLogging log, Uri url)
        {
            // Used for operations that change metadata and send no body. Its result depends on the
            // response text, read in the same way as in AppendFile.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            string retString;
            bool ret = true;

            try
            {
                // The timeout is in milliseconds, so 300000 is 5 minutes.
                // MaximumResponseHeadersLength is in kilobytes, so the response headers may total
                // at most 4 KB. At most 4 redirects are followed, and the current process's
                // default credentials are attached.
                request.KeepAlive = false;
                request.Timeout = 300000;
                request.Method = crudMethod;
                request.MaximumAutomaticRedirections = 4;
                request.MaximumResponseHeadersLength = 4;
                request.Credentials = CredentialCache.DefaultCredentials;

                using HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                Stream responseStream = response.GetResponseStream();

                StreamReader sr = new StreamReader(responseStream, Encoding.UTF8);

                retString = sr.ReadToEnd();

                // As in AppendFile, only the exact false reply fails. An error status surfaces
                // instead as a WebException.
                switch (retString)
                {
                    case "{\"boolean\":false}":
                        ret = false;
                        break;
                    default:
                        ret = true;
                        break;
                }

                response.Close();
                sr.Close();

                return ret;
            }
            catch (WebException ex)
            {
                componentEvents.FireError(0, "HadoopWebHDFSTask", ex.Message, "", 0);
                return false;
            }
            catch (Exception ex)
            {
                componentEvents.FireError(0, "HadoopWebHDFSTask", ex.Message, "", 0);
                return false;
            }
        }

        /// <summary>
        /// The checks run in a fixed order. The first one that fails fires a single error and
        /// returns false, so only one problem is reported per call. As a side effect, remote and
        /// rename paths that come from variables are resolved into the underscore fields.
        /// </summary>
        private bool ValidationProperties(Connections connections,
                                               VariableDispenser variableDispenser,
                                               IDTSComponentEvents componentEvents,
                                               IDTSLogging log)
        {
            try
            {
                // These checks reject only the empty string, so whitespace or null values pass
                // here.
                if (host == "")
                {
                    componentEvents.FireError(0, "HadoopWebHDFSTask", "The Host property must be configured.", "", 0);
                    return false;
                }

                // Only 0 is rejected; negative or out-of-range ports pass.
                if (port == 0)
                {
                    componentEvents.FireError(0, "HadoopWebHDFSTask", "The Port property must be configured.", "", 0);
                    return false;
                }

                if (operation == "")
                {
                    componentEvents.FireError(0, "HadoopWebHDFSTask", "The Operation property must be configured.", "", 0);
                    return false;
                }

                if (crudMethod == "")
                {
                    componentEvents.FireError(0, "HadoopWebHDFSTask", "The CRUDMethod property must be configured.", "", 0);
                    return false;
                }
                
                if (userName == "")
                {
                    componentEvents.FireError(0, "HadoopWebHDFSTask", "The Username property must be configured.", "", 0);
                    return false;
                }

                // For example, 644 passes, 778 fails on the digit 8, and 1000 fails the upper
                // bound. Other operations skip this check even though the permission field keeps
                // its value.
                if ((operation == "CREATE") ||
                    (operation == "MKDIRS") ||
                    (operation == "SETPERMISSION"))
                {
                    // The permission is kept as decimal digits that read as octal, for example
                    // 755: within 0..777 and with no digit 8 or 9.
                    if (permission < 0 || permission > 777 || permission.ToString().IndexOfAny(new char[] { '8', '9' }) >= 0)
                    {
                        componentEvents.FireError(0, "HadoopWebHDFSTask", "The Permission property must be configured.", "", 0);
                        return false;
                    }
                }

                // Only negative values are rejected. For CREATE a 0 is later dropped from the URL,
                // and for SETREPLICATION it is sent as 0.
                if((operation=="CREATE") ||

                   (operation=="SETREPLICATION"))
                {
                    if (replication < 0)
                    {
                        componentEvents.FireError(0, "HadoopWebHDFSTask", "The Replication property is not configured properly.", "", 0);
                        return false;
                    }
                }

                if (operation == "SETOWNER")
                {
                    if (owner=="")
                    {
                        componentEvents.FireError(0, "HadoopWebHDFSTask", "The Owner property is not configured properly.", "", 0);
                        return false;
                    }
                    if (group=="")
                    {
                        componentEvents.FireError(0, "HadoopWebHDFSTask", "The Group property is not configured properly.", "", 0);
                        return false;
                    }
                }

                

                // These operations read or write a local file. CREATE and APPEND upload from it,
                // and the others save the response into it, which includes GETHOMEDIRECTORY.
                if ((operation == "CREATE") ||
                    (operation == "OPEN") ||
                    (operation == "GETFILESTATUS") ||
                    (operation == "LISTSTATUS") ||
                    (operation == "GETCONTENTSUMMARY") ||
                    (operation == "GETFILECHECKSUM") ||
                    (operation == "GETHOMEDIRECTORY") ||
                    (operation == "APPEND"))
                {
                    if (isLocalPathVariable)
                    {
                        if (localVariable == "")
                        {
                            componentEvents.FireError(0, "HadoopWebHDFSTask", "The LocalVariable property must be configured.", "", 0);
                            return false;
                        }
                    }
                    else if (localPath == "")
                    {
                        componentEvents.FireError(0, "HadoopWebHDFSTask", "The LocalPath property must be configured.", "", 0);
                        return false;
                    }
                }

                // Every operation except GETHOMEDIRECTORY puts a remote path in its URL, so each
                // of them needs one.
                if ((operation == "CREATE") ||
                    (operation == "OPEN") ||
                    (operation == "GETFILESTATUS") ||
                    (operation == "LISTSTATUS") ||
                    (operation == "GETCONTENTSUMMARY") ||
                    (operation == "GETFILECHECKSUM") ||
                    (operation == "MKDIRS") ||
                    (operation == "RENAME") ||
                    (operation == "SETREPLICATION") ||
                    (operation == "SETOWNER") ||
                    (operation == "SETPERMISSION") ||
                    (operation == "APPEND") ||
                    (operation == "DELETE"))
                {
                    // The rule is no leading or trailing "/" or "\", because pathPrefix already
                    // ends in "/". For example, "data/in.csv" passes, while "/data/in.csv" and
                    // "data/" fail. An empty resolved value makes Substring throw, and the catch
                    // at the end reports that as a failure.
                    if (isRemotePathVariable)
                    {
                        _remoteVariableSource = FindVariable(variableDispenser, remoteVariable, componentEvents);
                        _remotePathSource = GetFilePathSource(_remoteVariableSource, _remoteVariableSource);

                        if (remoteVariable == "")
                        {
                            componentEvents.FireError(0, "HadoopWebHDFSTask", "The RemoteVariable property must be configured.", "", 0);
                            return false;
                        }
                        else if (_remotePathSource.Substring(0, 1) == "/" ||
                            _remotePathSource.Substring(0, 1) == @"\" ||
                            _remotePathSource.Substring(_remotePathSource.Length - 1, 1) == "/" ||
                            _remotePathSource.Substring(_remotePathSource.Length - 1, 1) == @"\")
                        {
                            componentEvents.FireError(0, "HadoopWebHDFSTask", "The RemoteVariable property is not configured properly.", "", 0);
                            return false;
                        }
                    }
                    else if (remotePath == "")
                    {
                        componentEvents.FireError(0, "HadoopWebHDFSTask", "The RemotePath property must be configured.", "", 0);
                        return false;
                    }
                    else if (remotePath.Substring(0, 1) == "/" ||
                        remotePath.Substring(0, 1) == @"\" ||
                        remotePath.Substring(remotePath.Length - 1, 1) == "/" ||
                        remotePath.Substring(remotePath.Length - 1, 1) == @"\")
                    {
                        componentEvents.FireError(0, "HadoopWebHDFSTask", "The RemotePath property is not configured properly.", "", 0);
                        return false;
                    }
                }

                if  (operation == "RENAME")
                {
                    // Rename paths may begin with "/" but not with "\", and may not end with
                    // either separator. For example, "/user/x/new.csv" passes and "user/x/" fails.
                    // The same Substring behaviour applies when the resolved value is empty.
                    if (isRenamePathVariable)
                    {
                        _renameVariableSource = FindVariable(variableDispenser, renameVariable, componentEvents);
                        _renamePathSource = GetFilePathSource(_renameVariableSource, _renameVariableSource);

                        if (renameVariable == "")
                        {
                            componentEvents.FireError(0, "HadoopWebHDFSTask", "The RenameVariable property must be configured.", "", 0);
                            return false;
                        }
                        else if (_renamePathSource.Substring(0, 1) == @"\" ||
                            _renamePathSource.Substring(_renamePathSource.Length - 1, 1) == "/" ||
                            _renamePathSource.Substring(_renamePathSource.Length - 1, 1) == @"\")
                        {
                            componentEvents.FireError(0, "HadoopWebHDFSTask", "The RenameVariable property is not configured properly.", "", 0);
                            return false;
                        }
                    }
                    else if (renamePath == "")
                    {
                        componentEvents.FireError(0, "HadoopWebHDFSTask", "The RenamePath property must be configured.", "", 0);
                        return false;
                    }
                    else if (renamePath.Substring(0, 1) == @"\" ||
                        renamePath.Substring(renamePath.Length - 1, 1) == "/" ||
                        renamePath.Substring(renamePath.Length - 1, 1) == @"\")
                    {
                        componentEvents.FireError(0, "HadoopWebHDFSTask", "The RenamePath property is not configured properly.", "", 0);
                        return false;
                    }
                }

                // Zero is allowed here and means the parameter is left out of the URL; only
                // negative sizes fail.
                if ((operation == "OPEN") || (operation == "CREATE") || (operation == "APPEND"))
                {
                    if (bufferSize < 0)
                    {
                        componentEvents.FireError(0, "HadoopWebHDFSTask", "The BufferSize property is not configured properly.", "", 0);
                        return false;
                    }
                }

                if ((operation == "CREATE"))
                {
                    if (blockSize < 0)
                    {
                        componentEvents.FireError(0, "HadoopWebHDFSTask", "The BlockSize property is not configured properly.", "", 0);
                        return false;
                    }
                }

                // Offset and length apply only to OPEN, and 0 is accepted for both.
                if ((operation == "OPEN"))
                {
                    if (offset < 0)
                    {
                        componentEvents.FireError(0, "HadoopWebHDFSTask", "The Offsit property is not configured properly.", "", 0);
                        return false;
                    }
                }

                if ((operation == "OPEN"))
                {
                    if (bytes < 0)
                    {
                        componentEvents.FireError(0, "HadoopWebHDFSTask", "The Bytes property is not configured properly.", "", 0);
                        return false;
                    }
                }

                return true;

            }
            catch (Exception ex)
            {
                // Reports any exception thrown while checking, such as a Substring call on an
                // empty path, as a single validation error.
                componentEvents.FireError(0, "HadoopWebHDFSTask", ex.Message, "", 0);
                return false;
            }

        }

        #endregion   // Helper functions

        /// <summary>
        /// Holds the license obtained in InitializeTask so Dispose can release it.
        /// </summary>
        private License license = null;	// Used with Licensing
        /// <summary>
        /// Releases the license only when disposing is true. Setting the field to null afterwards
        /// makes repeated calls do nothing.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            // Clean up the License object if it is no longer needed
            if ((disposing) && (license != null))
            {
                license.Dispose();
                license = null;
            }
        }

    }
}
