/*
 * Holds the settings of a WebHDFS task as an object for a property grid: host, port, operation,
 * local, remote and rename paths, and query options such as owner, permission and replication. The
 * constructor fills a static list with the names of the task host's user string variables. The
 * three variable-name properties offer that list as a dropdown through a nested converter. Setting
 * Operation also stores an HTTP verb in a field, while CRUDMethod works out the verb again from
 * the operation on every read. Because the variable list is static, the most recently constructed
 * instance decides the choices that every instance shows.
 */
using Microsoft.SqlServer.Dts.Runtime;
using System;
using System.Collections.Generic;
using System.ComponentModel;
namespace GalbeNor.SqlServer.Hadoop
{
    [DefaultProperty("Name")]
    internal class HadoopWebHDFSProperties
    {
        /// <summary>
        /// Gives the Operation property a fixed dropdown. Both overrides return true, so the grid
        /// shows a list and accepts only the listed strings rather than free text.
        /// </summary>
        internal class OperationPropertyConverter : StringConverter
        {
            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                return true;
            }
            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
            {
                return true;
            }
            /// <summary>
            /// Each string here also appears as a case in the Operation setter and in CRUDMethod. A
            /// new operation added only to this array would fall through to their default branches
            /// and be treated as GET.
            /// </summary>
            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                // Every operation that the task performs is offered.
                string[] operations = new string[]
				{
					"OPEN",
					"GETFILESTATUS",
					"LISTSTATUS",
					"GETCONTENTSUMMARY",
					"GETFILECHECKSUM",
					"GETHOMEDIRECTORY",
					"CREATE",
					"MKDIRS",
					"RENAME",
					"SETREPLICATION",
					"SETOWNER",
					"SETPERMISSION",
					"APPEND",
					"DELETE"
				};
                return new StandardValuesCollection(operations);
            }
        }
        /// <summary>
        /// Gives the variable-name properties a closed dropdown whose choices come from the static
        /// values list, not from the instance being edited.
        /// </summary>
        protected internal class VariablesPropertyConverter : StringConverter
        {
            /// <summary>
            /// The list is static and public, so all instances and all three variable properties
            /// share one list. It is rebuilt by the constructor and sorted in place here.
            /// </summary>
            public static List<string> values = new List<string>();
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
                // Sorting happens each time the grid asks for choices, which reorders the shared
                // list in place. Names are compared with the default string comparison, so
                // "User::b" comes after "User::A" only as that comparer decides.
                HadoopWebHDFSProperties.VariablesPropertyConverter.values.Sort();
                // The collection is built over the current list contents. An empty list gives an
                // empty dropdown, and exclusivity then leaves nothing to choose.
                return new StandardValuesCollection(HadoopWebHDFSProperties.VariablesPropertyConverter.values);
            }
        }
        private string host = "localhost";
        private int port = 14000;
        private string operation = "OPEN";
        /// <summary>
        /// This is the versioned WebHDFS REST path that goes in front of the remote path. The grid
        /// shows it read-only.
        /// </summary>
        private string pathPrefix = "/webhdfs/v1/";
        /// <summary>
        /// The Operation setter writes this field, but the CRUDMethod getter derives its result
        /// from operation and does not read this field.
        /// </summary>
        private string crudMethod = "";
        private string localPath = "";
        private string localVariable = "";
        private string remotePath = "/";
        private string remoteVariable = "";
        private string renamePath = "/";
        private string renameVariable = "";
        private string userName = "";
        private bool isLocalPathVariable;
        private bool isRemotePathVariable;
        private bool isRenamePathVariable;
        private int offset;
        private int bytes;
        /// <summary>
        /// C# has no octal literal, so this is the decimal number 755. Its digits match the usual
        /// octal mode, and its numeric value is not octal 0755 (493).
        /// </summary>
        private int permission = 755;
        private bool overwriteFlag;
        /// <summary>
        /// The buffer size is a long, unlike the other size and count options, which are ints.
        /// </summary>
        private long bufferSize;
        private int blockSize;
        private bool recursiveFlag;
        private string owner = "";
        private string group = "";
        private int replication;
        [Description("Specifies the WebHDFS host."), Browsable(true), Category("General")]
        public string Host
        {
            get
            {
                return this.host;
            }
            set
            {
                this.host = value;
            }
        }
        [Category("General"), Description("Specifies the WebHDFS port."), Browsable(true)]
        public int Port
        {
            get
            {
                return this.port;
            }
            set
            {
                this.port = value;
            }
        }
        [TypeConverter(typeof(HadoopWebHDFSProperties.OperationPropertyConverter)), Description("Specifies the WebHDFS operation to perform."), Category("General"), Browsable(true)]
        public string Operation
        {
            get
            {
                return this.operation;
            }
            set
            {
                // The operation is stored before the switch, so any string is kept, even one that
                // the converter would not offer.
                this.operation = value;
                // Matching is case-sensitive. "APPEND" gives POST and "DELETE" gives DELETE, while
                // "open" or an empty string reaches the default branch and gives GET.
                switch (value)
                {
                    case "OPEN":
                    case "GETFILESTATUS":
                    case "LISTSTATUS":
                    case "GETCONTENTSUMMARY":
                    case "GETFILECHECKSUM":
                    case "GETHOMEDIRECTORY":
                        this.crudMethod = "GET";
                        return;
                    case "CREATE":
                    case "MKDIRS":
                    case "RENAME":
                    case "SETREPLICATION":
                    case "SETOWNER":
                    case "SETPERMISSION":
                        this.crudMethod = "PUT";
                        return;
                    case "APPEND":
                        this.crudMethod = "POST";
                        return;
                    case "DELETE":
                        this.crudMethod = "DELETE";
                        return;
                    default:
                        this.crudMethod = "GET";
                        return;
                }
            }
        }
        /// <summary>
        /// ReadOnly only stops editing in the grid. Code can still assign a different prefix
        /// through the setter.
        /// </summary>
        [Browsable(true), Category("General"), ReadOnly(true), Description("Specifies the WebHDFS path prefix.")]
        public string PathPrefix
        {
            get
            {
                return this.pathPrefix;
            }
            set
            {
                this.pathPrefix = value;
            }
        }
        /// <summary>
        /// This property has no setter and recomputes the verb from operation on each get, using
        /// the same table as the Operation setter. For example, an operation of "SETOWNER" reads
        /// back as PUT, and an unlisted name reads back as GET.
        /// </summary>
        [ReadOnly(true), Browsable(true), Category("General"), Description("Specifies the HTTP CRUD operation to perform.")]
        public string CRUDMethod
        {
            get
            {
                switch (this.operation)
                {
                    case "OPEN":
                    case "GETFILESTATUS":
                    case "LISTSTATUS":
                    case "GETCONTENTSUMMARY":
                    case "GETFILECHECKSUM":
                    case "GETHOMEDIRECTORY":
                        return "GET";
                    case "CREATE":
                    case "MKDIRS":
                    case "RENAME":
                    case "SETREPLICATION":
                    case "SETOWNER":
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
        /// RefreshProperties.All makes the grid query and redraw every property after this value
        /// changes, not just this one.
        /// </summary>
        [RefreshProperties(RefreshProperties.All), Browsable(true), Description("Specifies the path to the remote HDFS file."), Category("Remote Parameters")]
        public string RemotePath
        {
            get
            {
                return this.remotePath;
            }
            set
            {
                this.remotePath = value;
            }
        }
        /// <summary>
        /// Browsable(false) hides this property from the grid. When it is edited elsewhere through
        /// its converter, only names collected by the constructor are accepted.
        /// </summary>
        [RefreshProperties(RefreshProperties.All), Browsable(false), Category("Remote Parameters"), Description("Specifies the variable that contains the path to the remote HDFS file."), TypeConverter(typeof(HadoopWebHDFSProperties.VariablesPropertyConverter))]
        public string RemoteVariable
        {
            get
            {
                return this.remoteVariable;
            }
            set
            {
                this.remoteVariable = value;
            }
        }
        /// <summary>
        /// This only stores the flag. The class itself does not choose between RemotePath and
        /// RemoteVariable, and it does not change which of them is browsable.
        /// </summary>
        [RefreshProperties(RefreshProperties.All), Browsable(true), Category("Remote Parameters"), Description("Indicates whether the remote HDFS path is stored in a variable.")]
        public bool IsRemotePathVariable
        {
            get
            {
                return this.isRemotePathVariable;
            }
            set
            {
                this.isRemotePathVariable = value;
            }
        }
        /// <summary>
        /// Like RemotePath, this path defaults to the root "/" and is a separate value from the
        /// remote path.
        /// </summary>
        [Browsable(true), RefreshProperties(RefreshProperties.All), Category("Rename Parameters"), Description("Specifies the HDFS file or directory to rename.")]
        public string RenamePath
        {
            get
            {
                return this.renamePath;
            }
            set
            {
                this.renamePath = value;
            }
        }
        /// <summary>
        /// This shares the same static variable list as RemoteVariable and LocalVariable, so all
        /// three show identical choices.
        /// </summary>
        [Category("Rename Parameters"), TypeConverter(typeof(HadoopWebHDFSProperties.VariablesPropertyConverter)), RefreshProperties(RefreshProperties.All), Description("Specifies the variable that contains the HDFS file or directory to rename."), Browsable(false)]
        public string RenameVariable
        {
            get
            {
                return this.renameVariable;
            }
            set
            {
                this.renameVariable = value;
            }
        }
        [RefreshProperties(RefreshProperties.All), Description("Indicates whether the rename HDFS path is stored in a variable."), Browsable(true), Category("Rename Parameters")]
        public bool IsRenamePathVariable
        {
            get
            {
                return this.isRenamePathVariable;
            }
            set
            {
                this.isRenamePathVariable = value;
            }
        }
        /// <summary>
        /// This defaults to an empty string, unlike the remote and rename paths, which start at
        /// "/".
        /// </summary>
        [Description("Specifies the path to the local file to upload to HDFS."), Browsable(true), RefreshProperties(RefreshProperties.All), Category("Local Parameters")]
        public string LocalPath
        {
            get
            {
                return this.localPath;
            }
            set
            {
                this.localPath = value;
            }
        }
        [RefreshProperties(RefreshProperties.All), Description("Specifies the variable that contains the path of the local file."), Category("Local Parameters"), Browsable(false), TypeConverter(typeof(HadoopWebHDFSProperties.VariablesPropertyConverter))]
        public string LocalVariable
        {
            get
            {
                return this.localVariable;
            }
            set
            {
                this.localVariable = value;
            }
        }
        [RefreshProperties(RefreshProperties.All), Browsable(true), Category("Local Parameters"), Description("Indicates whether the local path is stored in a variable.")]
        public bool IsLocalPathVariable
        {
            get
            {
                return this.isLocalPathVariable;
            }
            set
            {
                this.isLocalPathVariable = value;
            }
        }
        /// <summary>
        /// Offset and Bytes are ints, so they cannot express positions or lengths beyond
        /// int.MaxValue bytes. Neither is shown in the grid.
        /// </summary>
        [Description("Specifies the starting byte position."), Browsable(false), Category("Options")]
        public int Offset
        {
            get
            {
                return this.offset;
            }
            set
            {
                this.offset = value;
            }
        }
        [Browsable(false), Category("Options"), Description("Specifies the number of bytes to be processed.")]
        public int Bytes
        {
            get
            {
                return this.bytes;
            }
            set
            {
                this.bytes = value;
            }
        }
        /// <summary>
        /// Every option in this category is hidden from the grid and can only be set through code.
        /// </summary>
        [Category("Options"), Browsable(false), Description("Specifies the size of the buffer used in transferring data.")]
        public long BufferSize
        {
            get
            {
                return this.bufferSize;
            }
            set
            {
                this.bufferSize = value;
            }
        }
        [Description("Specifies the block size of a file."), Browsable(false), Category("Options")]
        public int BlockSize
        {
            get
            {
                return this.blockSize;
            }
            set
            {
                this.blockSize = value;
            }
        }
        /// <summary>
        /// The public name Username differs from the field name userName. Code that reflects on
        /// names has to use the property name.
        /// </summary>
        [Category("Query Parameters"), Browsable(false), Description("Specifies the Hadoop user who has permission to perform the operation.")]
        public string Username
        {
            get
            {
                return this.userName;
            }
            set
            {
                this.userName = value;
            }
        }
        /// <summary>
        /// The mode is kept as an int, so any formatting into a query string depends on the decimal
        /// digits, for example 755.
        /// </summary>
        [Browsable(false), Category("Query Parameters"), Description("Specifies the WebHDFS file or directory permission level.")]
        public int Permission
        {
            get
            {
                return this.permission;
            }
            set
            {
                this.permission = value;
            }
        }
        [Description("Indicates whether or not to overwrite the existing file."), Category("Query Parameters"), Browsable(false)]
        public bool OverwriteFlag
        {
            get
            {
                return this.overwriteFlag;
            }
            set
            {
                this.overwriteFlag = value;
            }
        }
        /// <summary>
        /// This is stored without regard to the operation. Nothing here stops it from being set for
        /// an operation other than DELETE.
        /// </summary>
        [Category("Query Parameters"), Browsable(false), Description("Indicates whether or not to perform a recursive deletion of the directory.")]
        public bool RecursiveFlag
        {
            get
            {
                return this.recursiveFlag;
            }
            set
            {
                this.recursiveFlag = value;
            }
        }
        [Description("Specifies the username who is the owner of a file/directory."), Browsable(false), Category("Query Parameters")]
        public string Owner
        {
            get
            {
                return this.owner;
            }
            set
            {
                this.owner = value;
            }
        }
        [Browsable(false), Description("Specifies the group who is the owner of a file/directory."), Category("Query Parameters")]
        public string Group
        {
            get
            {
                return this.group;
            }
            set
            {
                this.group = value;
            }
        }
        /// <summary>
        /// The value defaults to zero. No range check is made, so negative values are stored as
        /// given.
        /// </summary>
        [Browsable(false), Description("Specifies the number of replications of a file."), Category("Query Parameters")]
        public int Replication
        {
            get
            {
                return this.replication;
            }
            set
            {
                this.replication = value;
            }
        }
        /// <summary>
        /// The serviceprovider argument is accepted but not used in this constructor. Every
        /// property starts from its field initializer.
        /// </summary>
        public HadoopWebHDFSProperties(TaskHost taskHost, IServiceProvider serviceprovider)
        {
            // Clearing first stops names from an earlier task host from piling up, because the
            // list is static and shared.
            HadoopWebHDFSProperties.VariablesPropertyConverter.values.Clear();
            // Walks the host's variable collection with its own enumerator, reading each Variable
            // through Current.
            VariableEnumerator enumerator = taskHost.Variables.GetEnumerator();
            while (enumerator.MoveNext())
            {
                Variable current = enumerator.Current;
                // Only user variables of string type qualify. For example, a user string variable
                // is listed, while a system string variable and a user Int32 variable are skipped.
                if (!current.SystemVariable && current.DataType == TypeCode.String)
                {
                    // The qualified name includes the namespace, such as "User::Path", so
                    // same-named variables in different namespaces stay distinct in the dropdown.
                    HadoopWebHDFSProperties.VariablesPropertyConverter.values.Add(current.QualifiedName);
                }
            }
        }
    }
}
