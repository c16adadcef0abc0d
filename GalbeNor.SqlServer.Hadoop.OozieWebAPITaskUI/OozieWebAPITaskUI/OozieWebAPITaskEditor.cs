/*
 * Lets a user edit the settings of an SSIS task in a dialog. Load copies each value from the
 * TaskHost's property collection into an OozieWebAPITaskProperties object, falling back to
 * defaults, and shows that object in a PropertyGrid. Which grid rows are visible depends on the
 * selected operation and on three path-or-variable flags. IsOperation picks a name list,
 * HideFields applies it, and the IsSourcePathVariable, IsDestinationPathVariable and
 * IsJobNameVariable helpers then hide one field of each pair, all by rewriting BrowsableAttribute
 * values through reflection. Grid edits to the operation or a flag re-run that logic, OK copies
 * the properties back to the host by display name, and Cancel closes without writing. Load must
 * run before any visibility helper, since they all read the properties field it sets.
 */
using System;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;
using System.Reflection;
using System.ComponentModel;
using System.Linq;

namespace GalbeNor.SqlServer.Hadoop.OozieWebAPITaskUI
{
    /// <summary>
    /// Holds one name list per operation, the host and service provider given by the caller, and
    /// the single edit object that the grid, the toggles and OK all read and write.
    /// </summary>
    public class OozieWebAPITaskEditor : Form
    {
        /// <summary>
        /// Each per-operation array lists the property names that stay visible in the grid for that
        /// operation. The names must exactly match the property names on OozieWebAPITaskProperties,
        /// or the field stays hidden.
        /// </summary>
        string[] _operationGET_STATUS =
               {
                   "Host", "Port", "PathPrefix", "Operation", "CRUDMethod", "DestinationPath", "DestinationVariable", "IsDestinationPathVariable"
               };

        /// <summary>
        /// The same eight base names as GET STATUS plus SystemMode, the only extra field this
        /// operation shows.
        /// </summary>
        string[] _operationSET_STATUS =
               {
                   "Host", "Port", "PathPrefix", "Operation", "CRUDMethod", "DestinationPath", "DestinationVariable", "IsDestinationPathVariable", "SystemMode"
               };

        /// <summary>
        /// Identical to the GET STATUS list, as are the lists from here through GET QUEUE-DUMP:
        /// connection fields plus the destination pair.
        /// </summary>
        string[] _operationGET_VERSIONS =
               {
                   "Host", "Port", "PathPrefix", "Operation", "CRUDMethod", "DestinationPath", "DestinationVariable", "IsDestinationPathVariable"
               };

        string[] _operationGET_OS_ENV =
              {
                   "Host", "Port", "PathPrefix", "Operation", "CRUDMethod", "DestinationPath", "DestinationVariable", "IsDestinationPathVariable"
               };

        string[] _operationGET_JAVA_SYS_PROPERTIES =
              {
                   "Host", "Port", "PathPrefix", "Operation", "CRUDMethod", "DestinationPath", "DestinationVariable", "IsDestinationPathVariable"
               };

        string[] _operationGET_CONFIGURATION =
              {
                   "Host", "Port", "PathPrefix", "Operation", "CRUDMethod", "DestinationPath", "DestinationVariable", "IsDestinationPathVariable"
               };

        string[] _operationGET_INSTRUMENTATION =
              {
                   "Host", "Port", "PathPrefix", "Operation", "CRUDMethod", "DestinationPath", "DestinationVariable", "IsDestinationPathVariable"
               };

        string[] _operationGET_BUILD_VERSION =
              {
                   "Host", "Port", "PathPrefix", "Operation", "CRUDMethod", "DestinationPath", "DestinationVariable", "IsDestinationPathVariable"
               };


        string[] _operationGET_AVAILABLE_TIMEZONES =
              {
                   "Host", "Port", "PathPrefix", "Operation", "CRUDMethod", "DestinationPath", "DestinationVariable", "IsDestinationPathVariable"
               };

        string[] _operationGET_QUEUE_DUMP =
              {
                   "Host", "Port", "PathPrefix", "Operation", "CRUDMethod", "DestinationPath", "DestinationVariable", "IsDestinationPathVariable"
               };

        /// <summary>
        /// Adds Filter, Offset, Length and TimeZone to the base list. Offset and Length are the two
        /// integer fields that Load converts with Convert.ToInt32.
        /// </summary>
        string[] _operationGET_JOBS =
              {
                   "Host", "Port", "PathPrefix", "Operation", "CRUDMethod", "DestinationPath", "DestinationVariable", "IsDestinationPathVariable", "Filter", "Offset", "Length", "TimeZone"
               };

        /// <summary>
        /// Same as GET JOBS, except that Bulk takes the place of Filter.
        /// </summary>
        string[] _operationGET_BULK_JOBS =
              {
                   "Host", "Port", "PathPrefix", "Operation", "CRUDMethod", "DestinationPath", "DestinationVariable", "IsDestinationPathVariable", "Bulk", "Offset", "Length", "TimeZone"
               };

        /// <summary>
        /// Adds the job name triple (JobName, JobNameVariable, IsJobNameVariable) plus Show and
        /// ShowKillFlag. IsOperation follows it with the job name toggle, so only one of the first
        /// two names stays visible.
        /// </summary>
        string[] _operationGET_JOB =
              {
                   "Host", "Port", "PathPrefix", "Operation", "CRUDMethod", "DestinationPath", "DestinationVariable", "IsDestinationPathVariable", "JobName", "JobNameVariable", "IsJobNameVariable", "Show", "ShowKillFlag"
               };

        /// <summary>
        /// Job name triple plus Action and Value. Value appears in no other list.
        /// </summary>
        string[] _operationSET_COORDINATOR_JOB =
              {
                   "Host", "Port", "PathPrefix", "Operation", "CRUDMethod", "DestinationPath", "DestinationVariable", "IsDestinationPathVariable", "JobName", "JobNameVariable", "IsJobNameVariable", "Action", "Value"
               };

        /// <summary>
        /// Job name triple plus Action, Type, Scope and the two re-run flags RefreshFlag and
        /// NoCleanupFlag.
        /// </summary>
        string[] _operationRE_RUN_COORDINATOR_JOB =
              {
                   "Host", "Port", "PathPrefix", "Operation", "CRUDMethod", "DestinationPath", "DestinationVariable", "IsDestinationPathVariable", "JobName", "JobNameVariable", "IsJobNameVariable", "Action", "Type", "Scope", "RefreshFlag", "NoCleanupFlag"
               };

        /// <summary>
        /// Same as the coordinator re-run list, without Type.
        /// </summary>
        string[] _operationRE_RUN_BUNDLE_JOB =
              {
                   "Host", "Port", "PathPrefix", "Operation", "CRUDMethod", "DestinationPath", "DestinationVariable", "IsDestinationPathVariable", "JobName", "JobNameVariable", "IsJobNameVariable", "Action", "Scope", "RefreshFlag", "NoCleanupFlag"
               };

        /// <summary>
        /// Uses the source triple (SourcePath, SourceVariable, IsSourcePathVariable) instead of the
        /// job name triple and adds JobType and StartJobFlag. It is the only list with a source
        /// pair but no job name.
        /// </summary>
        string[] _operationSUBMIT_JOB =
              {
                   "Host", "Port", "PathPrefix", "Operation", "CRUDMethod", "DestinationPath", "DestinationVariable", "IsDestinationPathVariable", "SourcePath", "SourceVariable", "IsSourcePathVariable", "JobType", "StartJobFlag"
               };

        /// <summary>
        /// START, SUSPEND, RESUME, DRYRUN and KILL share exactly this list: the base names, the job
        /// name triple and Action.
        /// </summary>
        string[] _operationSTART_JOB =
              {
                   "Host", "Port", "PathPrefix", "Operation", "CRUDMethod", "DestinationPath", "DestinationVariable", "IsDestinationPathVariable", "JobName", "JobNameVariable", "IsJobNameVariable", "Action"
               };

        string[] _operationSUSPEND_JOB =
              {
                   "Host", "Port", "PathPrefix", "Operation", "CRUDMethod", "DestinationPath", "DestinationVariable", "IsDestinationPathVariable", "JobName", "JobNameVariable", "IsJobNameVariable", "Action"
               };
        string[] _operationRESUME_JOB =
              {
                   "Host", "Port", "PathPrefix", "Operation", "CRUDMethod", "DestinationPath", "DestinationVariable", "IsDestinationPathVariable", "JobName", "JobNameVariable", "IsJobNameVariable", "Action"
               };

        string[] _operationDRYRUN_JOB =
              {
                   "Host", "Port", "PathPrefix", "Operation", "CRUDMethod", "DestinationPath", "DestinationVariable", "IsDestinationPathVariable", "JobName", "JobNameVariable", "IsJobNameVariable", "Action"
               };

        /// <summary>
        /// Identical to the RE-RUN JOB list: the base names, the source triple, the job name triple
        /// and Action.
        /// </summary>
        string[] _operationCHANGE_JOB =
              {
                   "Host", "Port", "PathPrefix", "Operation", "CRUDMethod", "DestinationPath", "DestinationVariable", "IsDestinationPathVariable", "SourcePath", "SourceVariable", "IsSourcePathVariable", "JobName", "JobNameVariable", "IsJobNameVariable", "Action"
               };

        string[] _operationRERUN_JOB =
              {
                   "Host", "Port", "PathPrefix", "Operation", "CRUDMethod", "DestinationPath", "DestinationVariable", "IsDestinationPathVariable", "SourcePath", "SourceVariable", "IsSourcePathVariable", "JobName", "JobNameVariable", "IsJobNameVariable", "Action"
               };

        string[] _operationKILL_JOB =
              {
                   "Host", "Port", "PathPrefix", "Operation", "CRUDMethod", "DestinationPath", "DestinationVariable", "IsDestinationPathVariable", "JobName", "JobNameVariable", "IsJobNameVariable", "Action"
               };

        /// <summary>
        /// A single empty name matches no property, so HideFields hides everything for the
        /// "Options" category.
        /// </summary>
        string[] _operationOPTIONS = { "" };

        /// <summary>
        /// Null means a new task with nothing stored. In that case Load takes the default branch
        /// and OK skips every write.
        /// </summary>
        private TaskHost _taskHost;
        /// <summary>
        /// Set by the constructor. Load reads the backing field directly, so replacing the host
        /// after Load does not reload the grid.
        /// </summary>
        public TaskHost TaskHost
        {
            get { return _taskHost; }
            set { _taskHost = value; }
        }

        private Connections _connections;
        public Connections connections { get { return _connections; } }

        /// <summary>
        /// Passed, together with the host, to the OozieWebAPITaskProperties constructor in Load.
        /// </summary>
        private IServiceProvider _serviceProvider;
        public IServiceProvider ServiceProvider
        {
            get { return _serviceProvider; }
            set { _serviceProvider = value; }
        }

        /// <summary>
        /// Null until Load runs. HideFields and the three toggles dereference it, and Dispose
        /// checks it before re-applying visibility.
        /// </summary>
        OozieWebAPITaskProperties properties;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.SplitContainer splitContainer1;
        /// <summary>
        /// Shows the properties object. Its PropertyValueChanged handler re-runs the visibility
        /// logic after an edit.
        /// </summary>
        private System.Windows.Forms.PropertyGrid progProperties;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Panel panel4;
        /// <summary>
        /// Category list. Its AfterSelect handler passes the selected node's trimmed text to
        /// HideCategories.
        /// </summary>
        private System.Windows.Forms.TreeView treeViewCategories;
        private System.Windows.Forms.Button btnHelp;
        
        /// <summary>
        /// Only the host and service provider are stored here. The properties object is created
        /// later, in Load.
        /// </summary>
        public OozieWebAPITaskEditor(TaskHost taskHost, System.IServiceProvider serviceprovider)
        {
            // Builds the controls and wires the Load, AfterSelect, PropertyValueChanged and button
            // handlers before the host is stored.
            InitializeComponent();
            this.TaskHost = taskHost;
            this.ServiceProvider = serviceprovider;
        }

        /// <summary>
        /// Builds the edit object from the task host's saved values. Each property falls back to a
        /// default when it is missing or null: "localhost", port 11000, operation "GET STATUS",
        /// empty strings, false and 0. After that it binds the grid and shows the fields for the
        /// loaded operation. Any exception, including a failed Convert on a stored value, is shown
        /// in a message box and the grid is left unbound.
        /// </summary>
        private void OozieWebAPITaskEditor_Load(object sender, EventArgs e)
        {
            // The properties object is built before the try block, so the toggle and hide helpers
            // used later always find it set once Load has run.
            properties = new OozieWebAPITaskProperties(TaskHost, ServiceProvider);

            // All the reads below share this one try. The first bad stored value therefore stops
            // every later field from being read, as well as the binding step.
            try
            {
                // Each block below has the same three outcomes: the stored value is converted, a
                // stored null is replaced by a default, or a missing property is replaced by that
                // same default.
                if (_taskHost != null)
                {

                    if (_taskHost.Properties["Host"] != null)
                    {
                        // GetValue takes the host itself as the object to read from.
                        object o = _taskHost.Properties["Host"].GetValue(_taskHost);
                        if (o != null)
                        {
                            // Values are always read through ToString, whatever type the host
                            // stores them as.
                            properties.Host = o.ToString();
                        }
                        else
                        {
                            // A host property that exists but holds null gets the same default as
                            // a missing one.
                            properties.Host = "localhost";
                        }
                    } else properties.Host = "localhost";

                    if (_taskHost.Properties["Port"] != null)
                    {
                        // Example: a stored "11000" becomes 11000, and a stored null also ends up
                        // as 11000 through the else branch.
                        object o = _taskHost.Properties["Port"].GetValue(_taskHost);
                        if (o != null)
                        {
                            // The stored value is converted through its string form. A non-numeric
                            // or out-of-range value throws a FormatException or OverflowException,
                            // which ends the whole load in the catch below.
                            properties.Port = Convert.ToInt32(o.ToString());
                        }
                        else
                        {
                            properties.Port = 11000;
                        }
                    } else properties.Port = 11000;

                    
                    // This operation string later drives IsOperation. A stored value that matches
                    // none of its cases leaves every field at its prior visibility.
                    if (_taskHost.Properties["Operation"] != null)
                    {
                        object o = _taskHost.Properties["Operation"].GetValue(_taskHost);
                        if (o != null)
                        {
                            properties.Operation = o.ToString();
                        }
                        else
                        {
                            // GET STATUS is the fallback operation, so the grid then opens on its
                            // eight-field list.
                            properties.Operation = "GET STATUS";
                        }
                    } else properties.Operation = "GET STATUS";

                    // The destination fields are read for every operation, because every name list
                    // includes the destination pair.
                    if (_taskHost.Properties["DestinationPath"] != null)
                    {
                        object o = _taskHost.Properties["DestinationPath"].GetValue(_taskHost);
                        if (o != null)
                        {
                            properties.DestinationPath = o.ToString();
                        }
                        else
                        {
                            properties.DestinationPath = "";
                        }
                    }
                    else properties.DestinationPath = "";

                    // Text fields fall back to an empty string, so the grid starts with "" rather
                    // than null for them.
                    if (_taskHost.Properties["DestinationVariable"] != null)
                    {
                        object o = _taskHost.Properties["DestinationVariable"].GetValue(_taskHost);
                        if (o != null)
                        {
                            properties.DestinationVariable = o.ToString();
                        }
                        else
                        {
                            properties.DestinationVariable = "";
                        }
                    }
                    else properties.DestinationVariable = "";


                    // Read before any toggle runs. Its value decides which of DestinationPath and
                    // DestinationVariable IsOperation leaves visible.
                    if (_taskHost.Properties["IsDestinationPathVariable"] != null)
                    {
                        object o = _taskHost.Properties["IsDestinationPathVariable"].GetValue(_taskHost);
                        if (o != null)
                        {
                            // Convert.ToBoolean on a string accepts only "True" or "False", in any
                            // case and with surrounding whitespace. Any other text throws and
                            // stops the load.
                            properties.IsDestinationPathVariable = Convert.ToBoolean(o.ToString());
                        }
                        else
                        {
                            properties.IsDestinationPathVariable = false;
                        }
                    }
                    else properties.IsDestinationPathVariable = false;

                    // Source fields are loaded even for operations whose list omits them. Their
                    // stored values therefore survive a round trip through OK, because no source
                    // toggle runs for those operations.
                    if (_taskHost.Properties["SourcePath"] != null)
                    {
                        object o = _taskHost.Properties["SourcePath"].GetValue(_taskHost);
                        if (o != null)
                        {
                            properties.SourcePath = o.ToString();
                        }
                        else
                        {
                            properties.SourcePath = "";
                        }
                    }
                    else properties.SourcePath = "";

                    if (_taskHost.Properties["SourceVariable"] != null)
                    {
                        object o = _taskHost.Properties["SourceVariable"].GetValue(_taskHost);
                        if (o != null)
                        {
                            properties.SourceVariable = o.ToString();
                        }
                        else
                        {
                            properties.SourceVariable = "";
                        }
                    }
                    else properties.SourceVariable = "";


                    // Same Convert.ToBoolean rule as IsDestinationPathVariable: any text other
                    // than True or False ends the load.
                    if (_taskHost.Properties["IsSourcePathVariable"] != null)
                    {
                        object o = _taskHost.Properties["IsSourcePathVariable"].GetValue(_taskHost);
                        if (o != null)
                        {
                            properties.IsSourcePathVariable = Convert.ToBoolean(o.ToString());
                        }
                        else
                        {
                            properties.IsSourcePathVariable = false;
                        }
                    }
                    else properties.IsSourcePathVariable = false;

                    // JobName and JobNameVariable are both read here, even though the job name
                    // toggle later empties one of them for operations that show the pair.
                    if (_taskHost.Properties["JobName"] != null)
                    {
                        object o = _taskHost.Properties["JobName"].GetValue(_taskHost);
                        if (o != null)
                        {
                            properties.JobName = o.ToString();
                        }
                        else
                        {
                            properties.JobName = "";
                        }
                    }
                    else properties.JobName = "";

                    if (_taskHost.Properties["JobNameVariable"] != null)
                    {
                        object o = _taskHost.Properties["JobNameVariable"].GetValue(_taskHost);
                        if (o != null)
                        {
                            properties.JobNameVariable = o.ToString();
                        }
                        else
                        {
                            properties.JobNameVariable = "";
                        }
                    }
                    else properties.JobNameVariable = "";


                    // Decides which of the two job name fields stays visible, and which one is
                    // emptied, when a job operation is shown.
                    if (_taskHost.Properties["IsJobNameVariable"] != null)
                    {
                        object o = _taskHost.Properties["IsJobNameVariable"].GetValue(_taskHost);
                        if (o != null)
                        {
                            properties.IsJobNameVariable = Convert.ToBoolean(o.ToString());
                        }
                        else
                        {
                            properties.IsJobNameVariable = false;
                        }
                    }
                    else properties.IsJobNameVariable = false;

                    // RefreshFlag and NoCleanupFlag appear only in the two re-run lists, but they
                    // are read for every operation.
                    if (_taskHost.Properties["RefreshFlag"] != null)
                    {
                        object o = _taskHost.Properties["RefreshFlag"].GetValue(_taskHost);
                        if (o != null)
                        {
                            properties.RefreshFlag= Convert.ToBoolean(o.ToString());
                        }
                        else
                        {
                            properties.RefreshFlag = false;
                        }
                    }
                    else properties.RefreshFlag = false;

                    if (_taskHost.Properties["NoCleanupFlag"] != null)
                    {
                        object o = _taskHost.Properties["NoCleanupFlag"].GetValue(_taskHost);
                        if (o != null)
                        {
                            properties.NoCleanupFlag = Convert.ToBoolean(o.ToString());
                        }
                        else
                        {
                            properties.NoCleanupFlag = false;
                        }
                    }
                    else properties.NoCleanupFlag = false;

                    // Shown only in the GET JOB list.
                    if (_taskHost.Properties["ShowKillFlag"] != null)
                    {
                        object o = _taskHost.Properties["ShowKillFlag"].GetValue(_taskHost);
                        if (o != null)
                        {
                            properties.ShowKillFlag = Convert.ToBoolean(o.ToString());
                        }
                        else
                        {
                            properties.ShowKillFlag = false;
                        }
                    }
                    else properties.ShowKillFlag = false;

                     // Example: "25" gives 25 and "-1" gives -1, because nothing here checks the
                     // range. "1.5" or "" throws FormatException and ends the load.
                     if (_taskHost.Properties["Offset"] != null)
                    {
                        object o = _taskHost.Properties["Offset"].GetValue(_taskHost);
                        if (o != null)
                        {
                            properties.Offset = Convert.ToInt32(o.ToString());
                        }
                        else
                        {
                            properties.Offset = 0;
                        }
                    }
                    else properties.Offset = 0;

                    // Same conversion as Offset. An empty stored string throws rather than falling
                    // back to 0, because only null takes the fallback.
                    if (_taskHost.Properties["Length"] != null)
                    {
                        object o = _taskHost.Properties["Length"].GetValue(_taskHost);
                        if (o != null)
                        {
                            properties.Length = Convert.ToInt32(o.ToString());
                        }
                        else
                        {
                            properties.Length = 0;
                        }
                    }
                    else properties.Length = 0;

                    // Shown only for SET STATUS.
                    if (_taskHost.Properties["SystemMode"] != null)
                    {
                        object o = _taskHost.Properties["SystemMode"].GetValue(_taskHost);
                        if (o != null)
                        {
                            properties.SystemMode = o.ToString();
                        } else
                        { 
                            // A stored null SystemMode becomes "NORMAL" here, but a new task (null
                            // host) gets "" below, so the two paths give different defaults.
                            properties.SystemMode = "NORMAL";
                        }
                    }
                    else properties.SystemMode = "NORMAL";

                    // Shown only for SUBMIT JOB, next to StartJobFlag.
                    if (_taskHost.Properties["JobType"] != null)
                    {
                        object o = _taskHost.Properties["JobType"].GetValue(_taskHost);
                        if (o != null)
                        {
                            properties.JobType = o.ToString();
                        }
                        else
                        {
                            properties.JobType = "";
                        }
                    }
                    else properties.JobType = "";

                    // Shown only for RE-RUN COORDINATOR JOB.
                    if (_taskHost.Properties["Type"] != null)
                    {
                        object o = _taskHost.Properties["Type"].GetValue(_taskHost);
                        if (o != null)
                        {
                            properties.Type = o.ToString();
                        }
                        else
                        {
                            properties.Type = "";
                        }
                    }
                    else properties.Type = "";

                    // Shown in both re-run lists, coordinator and bundle.
                    if (_taskHost.Properties["Scope"] != null)
                    {
                        object o = _taskHost.Properties["Scope"].GetValue(_taskHost);
                        if (o != null)
                        {
                            properties.Scope = o.ToString();
                        } else
                        {
                            properties.Scope = "";
                        }
                    } else properties.Scope = "";

                    // Shown only for SET COORDINATOR JOB, beside Action.
                    if (_taskHost.Properties["Value"] != null)
                    {
                        object o = _taskHost.Properties["Value"].GetValue(_taskHost);
                        if (o != null)
                        {
                            properties.Value = o.ToString();
                        }
                        else
                        {
                            properties.Value = "";
                        }
                    }
                    else properties.Value = "";

                    // Filter belongs to the GET JOBS list and Bulk to GET BULK JOBS. TimeZone,
                    // Offset and Length belong to both.
                    if (_taskHost.Properties["Filter"] != null)
                    {
                        object o = _taskHost.Properties["Filter"].GetValue(_taskHost);
                        if (o != null)
                        {
                            properties.Filter = o.ToString();
                        }
                        else
                        {
                            properties.Filter = "";
                        }
                    }
                    else properties.Filter = "";

                    if (_taskHost.Properties["TimeZone"] != null)
                    {
                        object o = _taskHost.Properties["TimeZone"].GetValue(_taskHost);
                        if (o != null)
                        {
                            properties.TimeZone = o.ToString();
                        }
                        else
                        {
                            properties.TimeZone = "";
                        }
                    }
                    else properties.TimeZone = "";

                    if (_taskHost.Properties["Bulk"] != null)
                    {
                        object o = _taskHost.Properties["Bulk"].GetValue(_taskHost);
                        if (o != null)
                        {
                            properties.Bulk = o.ToString();
                        }
                        else
                        {
                            properties.Bulk = "";
                        }
                    }
                    else properties.Bulk = "";

                    // Show appears only in the GET JOB list.
                    if (_taskHost.Properties["Show"] != null)
                    {
                        object o = _taskHost.Properties["Show"].GetValue(_taskHost);
                        if (o != null)
                        {
                            properties.Show = o.ToString();
                        }
                        else
                        {
                            properties.Show = "";
                        }
                    }
                    else properties.Show = "";

                    // The last value read. The grid is bound only after this block finishes
                    // without an exception.
                    if (_taskHost.Properties["StartJobFlag"] != null)
                    {
                        object o = _taskHost.Properties["StartJobFlag"].GetValue(_taskHost);
                        if (o != null)
                        {
                            properties.StartJobFlag = Convert.ToBoolean(o.ToString());
                        }
                        else
                        {
                            properties.StartJobFlag = false;
                        }
                    }
                    else properties.StartJobFlag = false;


                }
                else // default assignments - new object
                {
                    // New task: these defaults match the fallbacks in the branch above for nearly
                    // every field, so a fresh editor starts on GET STATUS against localhost port
                    // 11000.
                    properties.Host = "localhost";
                    properties.Port = 11000;
                    properties.Operation = "GET STATUS";
                    properties.RefreshFlag = false;
                    properties.NoCleanupFlag = false;
                    properties.ShowKillFlag = false;
                    properties.ShowKillFlag = false;

                    // Both fields of each pair start empty and each flag starts false, so the
                    // toggles first show the literal path and name fields.
                    properties.SourcePath = "";
                    properties.SourceVariable = "";
                    properties.IsSourcePathVariable = false;

                    properties.DestinationPath = "";
                    properties.DestinationVariable = "";
                    properties.IsDestinationPathVariable = false;

                    properties.JobName = "";
                    properties.JobNameVariable = "";
                    properties.IsJobNameVariable = false;


                    properties.SystemMode = "";
                    properties.JobType = "";
                    properties.Type = "";
                    properties.Scope = "";
                    properties.Value = "";

                    properties.Filter = "";
                    // Offset and Length start at 0, the same value used when the host stores them
                    // as null.
                    properties.Offset = 0;
                    properties.Length = 0;
                    properties.TimeZone = "";
                    properties.Bulk = "";
                    properties.Show = "";

                }

                // Sets the SelectedObject property of the property grid to our
                // instance of OozieWebAPITaskProperties
                progProperties.SelectedObject = properties;
                // The grid must already hold the object before IsOperation runs, because
                // IsOperation ends with progProperties.Refresh to redraw the visibility changes.
                IsOperation(properties.Operation);

            }
            // If an exception is thrown we show a dialog box with the error message
            catch (Exception ex)
            {
                // The form stays open after the message. If the failure came before the binding
                // step, SelectedObject was never set.
                MessageBox.Show(ex.Source + ": " + ex.Message, "Property Editor Error");
            }
    }

        /// <summary>
        /// Writes each property of the grid object back onto the task host, matched by display
        /// name. PathPrefix, CRUDMethod and Action are skipped, so those values are never stored on
        /// the task. If a display name has no matching task property, the indexer returns null and
        /// the resulting exception leaves the dialog open with no DialogResult set. Properties
        /// written before the failure keep their new values.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Descriptors come from the grid's object, which is the same instance as properties,
            // so the values cleared by the toggles are the ones written.
            PropertyDescriptorCollection descriptors = TypeDescriptor.GetProperties(progProperties.SelectedObject);
            try
            {
                // Copy every property of the edited object, except the fixed ones,
                // back onto the task host, if there is one.
                foreach (PropertyDescriptor property in descriptors)
                {
                    // This matches on DisplayName, not Name, so every property's display name must
                    // equal the task property's name.
                    if (_taskHost != null
                        && property.DisplayName != "PathPrefix" 
                        && property.DisplayName != "CRUDMethod" 
                           && property.DisplayName != "Action")
                    {
                        // Hidden properties are written back too, so cleared fields such as an
                        // unused source path overwrite what was stored on the task.
                        _taskHost.Properties[property.DisplayName].SetValue(_taskHost, property.GetValue(progProperties.SelectedObject));
                    }
                }

                // DialogResult is set only after every write has succeeded, so the caller sees OK
                // only for a complete save.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            // If an exception is thrown we show a dialog box with the error message
            catch (Exception ex)
            {
                MessageBox.Show(ex.Source + ": " + ex.Message, "Property Editor Error");
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Nothing is written to the host. The visibility changes made through reflection are
            // not undone here; Dispose re-applies the General view.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// The private field that holds a BrowsableAttribute's value: "browsable" on the .NET Framework,
        /// "<Browsable>k__BackingField" on Mono.
        /// </summary>
        private static FieldInfo BrowsableField(BrowsableAttribute attribute)
        {
            // GetField with NonPublic | Instance finds only non-public instance fields. If neither
            // name exists, this returns null, and the caller's SetValue then throws a
            // NullReferenceException that the caller's catch shows.
            return attribute.GetType().GetField("browsable", BindingFlags.NonPublic | BindingFlags.Instance)
                ?? attribute.GetType().GetField("<Browsable>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance);
        }

        private void IsSourcePathVariable(bool isVariable)
        {
            // The descriptor lookups sit outside the try, so a missing property name throws to the
            // caller, and the caller's own catch shows it.
            PropertyDescriptor descriptor = TypeDescriptor.GetProperties(properties)["SourcePath"];
            // When the property carries no Browsable attribute, the AttributeCollection type
            // indexer returns the attribute type's default instance instead of null.
            BrowsableAttribute attribute = (BrowsableAttribute)descriptor.Attributes[typeof(BrowsableAttribute)];

            PropertyDescriptor descriptor2 = TypeDescriptor.GetProperties(properties)["SourceVariable"];
            BrowsableAttribute attribute2 = (BrowsableAttribute)descriptor2.Attributes[typeof(BrowsableAttribute)];

            try
            {
                // True hides the literal SourcePath and shows SourceVariable. False does the
                // reverse.
                if (isVariable)
                {
                    // Hiding SourcePath and showing SourceVariable works by rewriting the private
                    // field that holds the attribute instance's value (see BrowsableField).
                    FieldInfo fld = BrowsableField(attribute);
                    fld.SetValue(attribute, false);

                    FieldInfo fld2 = BrowsableField(attribute2);
                    fld2.SetValue(attribute2, true);
                    // The hidden field is cleared so that OK does not save a stale literal path
                    // next to a variable name. After this, only one of the pair holds a value.
                    properties.SourcePath = "";

                }
                else
                {
                    FieldInfo fld = BrowsableField(attribute);
                    fld.SetValue(attribute, true);

                    FieldInfo fld2 = BrowsableField(attribute2);
                    fld2.SetValue(attribute2, false);
                    // The same rule holds the other way: with a literal path chosen, the variable
                    // name is cleared.
                    properties.SourceVariable = "";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Source + ": " + ex.Message, "Property Editor Error");
            }
        }

        /// <summary>
        /// Same pattern as IsSourcePathVariable, applied to the destination pair that every
        /// operation list includes.
        /// </summary>
        private void IsDestinationPathVariable(bool isVariable)
        {
            PropertyDescriptor descriptor = TypeDescriptor.GetProperties(properties)["DestinationPath"];
            BrowsableAttribute attribute = (BrowsableAttribute)descriptor.Attributes[typeof(BrowsableAttribute)];

            PropertyDescriptor descriptor2 = TypeDescriptor.GetProperties(properties)["DestinationVariable"];
            BrowsableAttribute attribute2 = (BrowsableAttribute)descriptor2.Attributes[typeof(BrowsableAttribute)];

            try
            {
                if (isVariable)
                {
                    FieldInfo fld = BrowsableField(attribute);
                    fld.SetValue(attribute, false);

                    FieldInfo fld2 = BrowsableField(attribute2);
                    fld2.SetValue(attribute2, true);
                    // Clearing DestinationPath keeps exactly one of the destination pair filled
                    // when the values are written back on OK.
                    properties.DestinationPath = "";

                }
                else
                {
                    FieldInfo fld = BrowsableField(attribute);
                    fld.SetValue(attribute, true);

                    FieldInfo fld2 = BrowsableField(attribute2);
                    fld2.SetValue(attribute2, false);
                    // Switching back to a literal path discards the variable name, so toggling the
                    // flag twice loses whatever was typed before.
                    properties.DestinationVariable = "";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Source + ": " + ex.Message, "Property Editor Error");
            }
        }

        /// <summary>
        /// Same pattern for the job name pair. IsOperation calls it only for operations whose list
        /// holds that pair.
        /// </summary>
        private void IsJobNameVariable(bool isVariable)
        {
            PropertyDescriptor descriptor = TypeDescriptor.GetProperties(properties)["JobName"];
            BrowsableAttribute attribute = (BrowsableAttribute)descriptor.Attributes[typeof(BrowsableAttribute)];

            PropertyDescriptor descriptor2 = TypeDescriptor.GetProperties(properties)["JobNameVariable"];
            BrowsableAttribute attribute2 = (BrowsableAttribute)descriptor2.Attributes[typeof(BrowsableAttribute)];

            try
            {
                if (isVariable)
                {
                    FieldInfo fld = BrowsableField(attribute);
                    fld.SetValue(attribute, false);

                    FieldInfo fld2 = BrowsableField(attribute2);
                    fld2.SetValue(attribute2, true);
                    // JobName is emptied so that only JobNameVariable is saved while the variable
                    // option is on.
                    properties.JobName = "";

                }
                else
                {
                    FieldInfo fld = BrowsableField(attribute);
                    fld.SetValue(attribute, true);

                    FieldInfo fld2 = BrowsableField(attribute2);
                    fld2.SetValue(attribute2, false);
                    // JobNameVariable is emptied so that only the literal JobName is saved while
                    // the variable option is off.
                    properties.JobNameVariable = "";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Source + ": " + ex.Message, "Property Editor Error");
            }
        }

        /// <summary>
        /// Shows the field set for the chosen operation, then applies each variable toggle that set
        /// includes. The toggles must run after HideFields, because HideFields marks both fields of
        /// each path/variable pair as visible and the toggle then hides one of them. For an
        /// operation string that matches no case, the field visibility is left as it was, and only
        /// the grid is refreshed.
        /// </summary>
        private void IsOperation(string operation)
        {
            // Matching is exact and case-sensitive. "get status", or a value with a trailing
            // space, matches no case, and only the refresh below runs.
            switch (operation)
            {
               // From here through GET BULK JOBS, the destination pair is the only toggled pair in
               // each list, so only that toggle runs.
               case "GET STATUS":
                    HideFields(_operationGET_STATUS);
                    // The if/else passes the flag value straight through, so it is the same as
                    // calling IsDestinationPathVariable(properties.IsDestinationPathVariable).
                    if (properties.IsDestinationPathVariable == true) IsDestinationPathVariable(true); 
                    else IsDestinationPathVariable(false); 
                    break;

                case "SET STATUS":
                    HideFields(_operationSET_STATUS);
                    if (properties.IsDestinationPathVariable == true) IsDestinationPathVariable(true); 
                    else IsDestinationPathVariable(false); 
                    break;

                case "GET VERSIONS":
                    HideFields(_operationGET_VERSIONS);
                    if (properties.IsDestinationPathVariable == true) IsDestinationPathVariable(true); 
                    else IsDestinationPathVariable(false);
                    break;

                case "GET OS-ENV":
                    HideFields(_operationGET_OS_ENV);
                    if (properties.IsDestinationPathVariable == true) IsDestinationPathVariable(true); 
                    else IsDestinationPathVariable(false); 
                    break;

                case "GET JAVA-SYS-PROPERTIES":
                    HideFields(_operationGET_JAVA_SYS_PROPERTIES);
                    if (properties.IsDestinationPathVariable == true) IsDestinationPathVariable(true); 
                    else IsDestinationPathVariable(false); 
                    break;

                case "GET CONFIGURATION":
                    HideFields(_operationGET_CONFIGURATION);
                    if (properties.IsDestinationPathVariable == true) IsDestinationPathVariable(true); 
                    else IsDestinationPathVariable(false); 
                    break;

                case "GET INSTRUMENTATION":
                    HideFields(_operationGET_INSTRUMENTATION);
                    if (properties.IsDestinationPathVariable == true) IsDestinationPathVariable(true); 
                    else IsDestinationPathVariable(false); 
                    break;

                case "GET BUILD-VERSION":
                    HideFields(_operationGET_BUILD_VERSION);
                    if (properties.IsDestinationPathVariable == true) IsDestinationPathVariable(true); 
                    else IsDestinationPathVariable(false); 
                    break;

                case "GET AVAILABLE-TIMEZONES":
                    HideFields(_operationGET_AVAILABLE_TIMEZONES);
                    if (properties.IsDestinationPathVariable == true) IsDestinationPathVariable(true); 
                    else IsDestinationPathVariable(false); 
                    break;

                case "GET QUEUE-DUMP":
                    HideFields(_operationGET_QUEUE_DUMP);
                    if (properties.IsDestinationPathVariable == true) IsDestinationPathVariable(true); 
                    else IsDestinationPathVariable(false); 
                    break;

                case "GET JOBS":
                    HideFields(_operationGET_JOBS);
                    if (properties.IsDestinationPathVariable == true) IsDestinationPathVariable(true); 
                    else IsDestinationPathVariable(false); 
                    break;

                case "GET BULK JOBS":
                    HideFields(_operationGET_BULK_JOBS);
                    if (properties.IsDestinationPathVariable == true) IsDestinationPathVariable(true); 
                    else IsDestinationPathVariable(false); 
                    break;

                // Operations whose list holds the job name pair also apply its toggle, after the
                // destination toggle.
                case "GET JOB":
                    HideFields(_operationGET_JOB);
                    if (properties.IsDestinationPathVariable == true) IsDestinationPathVariable(true); else IsDestinationPathVariable(false);
                    if (properties.IsJobNameVariable == true) IsJobNameVariable(true); else IsJobNameVariable(false);
                    break;

                // SET COORDINATOR JOB also lists Action and Value, which have no toggle.
                case "SET COORDINATOR JOB":
                    HideFields(_operationSET_COORDINATOR_JOB);
                    if (properties.IsDestinationPathVariable == true) IsDestinationPathVariable(true); else IsDestinationPathVariable(false);
                    if (properties.IsJobNameVariable == true) IsJobNameVariable(true); else IsJobNameVariable(false);
                    break;

                case "RE-RUN COORDINATOR JOB":
                    HideFields(_operationRE_RUN_COORDINATOR_JOB);
                    if (properties.IsDestinationPathVariable == true) IsDestinationPathVariable(true); else IsDestinationPathVariable(false);
                    if (properties.IsJobNameVariable == true) IsJobNameVariable(true); else IsJobNameVariable(false);
                    break;

                case "RE-RUN BUNDLE JOB":
                    HideFields(_operationRE_RUN_BUNDLE_JOB);
                    if (properties.IsDestinationPathVariable == true) IsDestinationPathVariable(true); else IsDestinationPathVariable(false);
                    if (properties.IsJobNameVariable == true) IsJobNameVariable(true); else IsJobNameVariable(false);
                    break;

                case "SUBMIT JOB":
                    HideFields(_operationSUBMIT_JOB);
                    if (properties.IsDestinationPathVariable == true) IsDestinationPathVariable(true); else IsDestinationPathVariable(false);
                    // SUBMIT JOB uses a source path but no job name, so only the source and
                    // destination toggles apply here.
                    if (properties.IsSourcePathVariable == true) IsSourcePathVariable(true); else IsSourcePathVariable(false);
                    break;

                // START, SUSPEND, RESUME, DRYRUN and KILL share one list shape, so their bodies
                // differ only in the array passed.
                case "START JOB":
                    HideFields(_operationSTART_JOB);
                    if (properties.IsDestinationPathVariable == true) IsDestinationPathVariable(true); else IsDestinationPathVariable(false);
                    if (properties.IsJobNameVariable == true) IsJobNameVariable(true); else IsJobNameVariable(false);
                    break;

                case "SUSPEND JOB":
                    HideFields(_operationSUSPEND_JOB);
                    if (properties.IsDestinationPathVariable == true) IsDestinationPathVariable(true); else IsDestinationPathVariable(false);
                    if (properties.IsJobNameVariable == true) IsJobNameVariable(true); else IsJobNameVariable(false);
                    break;

                case "RESUME JOB":
                    HideFields(_operationRESUME_JOB);
                    if (properties.IsDestinationPathVariable == true) IsDestinationPathVariable(true); else IsDestinationPathVariable(false);
                    if (properties.IsJobNameVariable == true) IsJobNameVariable(true); else IsJobNameVariable(false);
                    break;

                case "DRYRUN JOB":
                    HideFields(_operationDRYRUN_JOB);
                    if (properties.IsDestinationPathVariable == true) IsDestinationPathVariable(true); else IsDestinationPathVariable(false);
                    if (properties.IsJobNameVariable == true) IsJobNameVariable(true); else IsJobNameVariable(false);
                    break;

                case "CHANGE JOB":
                    HideFields(_operationCHANGE_JOB);
                    if (properties.IsDestinationPathVariable == true) IsDestinationPathVariable(true); else IsDestinationPathVariable(false);
                    // CHANGE JOB and RE-RUN JOB carry all three path/variable pairs, so all three
                    // toggles are applied.
                    if (properties.IsSourcePathVariable == true) IsSourcePathVariable(true); else IsSourcePathVariable(false);
                    if (properties.IsJobNameVariable == true) IsJobNameVariable(true); else IsJobNameVariable(false);
                    break;

                case "RE-RUN JOB":
                    HideFields(_operationRERUN_JOB);
                    if (properties.IsDestinationPathVariable == true) IsDestinationPathVariable(true); else IsDestinationPathVariable(false);
                    if (properties.IsSourcePathVariable == true) IsSourcePathVariable(true); else IsSourcePathVariable(false);
                    if (properties.IsJobNameVariable == true) IsJobNameVariable(true); else IsJobNameVariable(false);
                    break;

                case "KILL JOB":
                    HideFields(_operationKILL_JOB);
                    if (properties.IsDestinationPathVariable == true) IsDestinationPathVariable(true); else IsDestinationPathVariable(false);
                    if (properties.IsJobNameVariable == true) IsJobNameVariable(true); else IsJobNameVariable(false);
                    break;
            }

            // Redraws the grid so that rows hidden or shown through the attribute edits appear. It
            // runs even when no case matched.
            progProperties.Refresh();
        }

        /// <summary>
        /// Selecting a node applies that category's field set. The tree only holds "General", which
        /// falls through to the current operation's field set.
        /// </summary>
        private void treeViewCategories_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                // SelectedNode can be null, and the resulting NullReferenceException is caught and
                // shown.
                HideCategories(((TreeView)sender).SelectedNode.Text.Trim());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Source + ": " + ex.Message, "Property Editor Error");
            }
        }

        /// <summary>
        /// "Options" hides every field. Any other category name restores the fields for the current
        /// operation.
        /// </summary>
        private void HideCategories(string category)
        {
            try
            {
                switch (category)
                {
                    case "Options":

                        HideFields(_operationOPTIONS);
                        // HideFields does not refresh the grid, so it is redrawn here. The default
                        // branch gets its refresh from IsOperation.
                        progProperties.Refresh();

                        break;

                    default:

                        // Reads Operation from the properties object, so it uses the value the
                        // grid last committed.
                        IsOperation(properties.Operation);
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Source + ": " + ex.Message, "Property Editor Error");
            }
        }

        /// <summary>
        /// Shows every public property of the properties object whose name is in fields and hides
        /// all the others. Names are compared exactly and are case-sensitive. Passing
        /// _operationOPTIONS, whose only entry is "", hides every property.
        /// </summary>
        private void HideFields(string[] fields)
        {
            // Type.GetProperties with no arguments returns public properties only, so non-public
            // members of the properties class are neither shown nor hidden here.
            Type type = properties.GetType();
            PropertyInfo[] propertyInfos = type.GetProperties();
            try
            {
                // A failure on one property ends the loop in the catch below, so the properties
                // after it keep whatever visibility they had.
                foreach (PropertyInfo pi in propertyInfos)
                {
                    
                    // Contains here is the LINQ extension on string[], which matches names by
                    // ordinal equality.
                    if (fields.Contains(pi.Name))
                    {
                        // The same name is looked up again through TypeDescriptor, because the
                        // grid reads visibility from descriptor attributes and not from
                        // PropertyInfo.
                        PropertyDescriptor descriptor = TypeDescriptor.GetProperties(properties)[pi.Name];
                        BrowsableAttribute attribute = (BrowsableAttribute)descriptor.Attributes[typeof(BrowsableAttribute)];
                        // BrowsableAttribute.Yes and BrowsableAttribute.No are shared static
                        // instances, so writing the private "browsable" field through reflection
                        // changes that shared instance. Every property that carries the same
                        // attribute instance flips along with this one, which is why each show or
                        // hide call covers the whole field list at once.
                        FieldInfo fld = BrowsableField(attribute);
                        fld.SetValue(attribute, true);
                    }

                    else
                    {
                        PropertyDescriptor descriptor = TypeDescriptor.GetProperties(properties)[pi.Name];
                        BrowsableAttribute attribute = (BrowsableAttribute)descriptor.Attributes[typeof(BrowsableAttribute)];
                        FieldInfo fld = BrowsableField(attribute);
                        fld.SetValue(attribute, false);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Source + ": " + ex.Message, "Property Editor Error");
            }
        }

        /// <summary>
        /// Reacts to edits that change which fields are shown. It dispatches on the grid item's
        /// label, so the display names must equal the strings below. Edits to any other property
        /// leave the visibility unchanged.
        /// </summary>
        private void progProperties_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            try
            {
                switch (((PropertyGrid)s).SelectedGridItem.Label)
                {
                    case "IsSourcePathVariable":
                        // The item's Value is the boolean just committed. Convert.ToBoolean
                        // unboxes it, and true shows the variable field.
                        if (Convert.ToBoolean(((PropertyGrid)s).SelectedGridItem.Value))
                        {
                            IsSourcePathVariable(true);
                        }
                        else IsSourcePathVariable(false);
                        // The toggles only rewrite attributes, so the grid is refreshed here to
                        // show the change.
                        progProperties.Refresh();
                        break;

                    // Unlike the path through IsOperation, this branch toggles the pair whatever
                    // operation is selected.
                    case "IsDestinationPathVariable":
                        if (Convert.ToBoolean(((PropertyGrid)s).SelectedGridItem.Value))
                        {
                            IsDestinationPathVariable(true);
                        }
                        else IsDestinationPathVariable(false);
                        progProperties.Refresh();
                        break;

                    // Shown only under operations whose lists hold the job name triple, but this
                    // handler toggles the pair under any operation.
                    case "IsJobNameVariable":
                        if (Convert.ToBoolean(((PropertyGrid)s).SelectedGridItem.Value))
                        {
                            IsJobNameVariable(true);
                        }
                        else IsJobNameVariable(false);
                        progProperties.Refresh();
                        break;

                    case "Operation":
                        // The new operation is read from the grid item rather than the properties
                        // object. Fields hidden by the switch keep their values and are still
                        // saved on OK.
                        IsOperation(((PropertyGrid)s).SelectedGridItem.Value.ToString());
                        progProperties.Refresh();
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Source + ": " + ex.Message, "Property Editor Error");
            }
        }

        /// <summary>
        /// Opens a compiled help file from a fixed absolute path, so the file is found only when it
        /// sits in that folder. btnHelp serves as the parent control for the help window.
        /// </summary>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            // Displays the help file
            Help.ShowHelp(btnHelp,@"C:\Program Files (x86)\GalbeNor\HadoopSSISTask\HadoopWebHDFSTask.chm");
        }

        protected override void Dispose(bool disposing)
        {
            // components is disposed only on explicit disposal, following the usual Dispose(bool)
            // pattern.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The "General" category is re-applied while the form is being disposed. It runs
            // IsOperation on the current operation, and its reflection edits to the shared
            // Browsable state outlive this form, so the next grid that shows these properties
            // starts from that operation's field set. It runs only on Dispose, not from the
            // finalizer, and only once Load has made the properties.
            if (disposing && properties != null)
                HideCategories("General");
            // Base disposal runs last, after the visibility reset, so the grid still exists while
            // HideCategories refreshes it.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a top header panel with the icon and description, a bottom button panel
        /// docked right, and a filling split area with the category tree on the left and the grid
        /// on the right. panel3, the Fill panel, is added to the form first, because WinForms docks
        /// the last-added controls first and the filling panel must take only the space the top and
        /// bottom panels leave. The tree gets a single "General" node, and ToolbarVisible is off,
        /// so the grid has no category or sort buttons.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("General");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OozieWebAPITaskEditor));
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblDescription = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.treeViewCategories = new System.Windows.Forms.TreeView();
            this.progProperties = new System.Windows.Forms.PropertyGrid();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblDescription);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(651, 88);
            this.panel1.TabIndex = 23;
            // 
            // lblDescription
            // 
            this.lblDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescription.Location = new System.Drawing.Point(91, 23);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(540, 59);
            this.lblDescription.TabIndex = 3;
            this.lblDescription.Text = "Configure the properties used to send and receive Oozie job information from an Hadoop Oozie gateway server and to manage jobs on the remote servers. ";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.panel4);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 465);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(651, 57);
            this.panel2.TabIndex = 24;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.btnHelp);
            this.panel4.Controls.Add(this.btnCancel);
            this.panel4.Controls.Add(this.btnOk);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel4.Location = new System.Drawing.Point(291, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(360, 57);
            this.panel4.TabIndex = 2;
            // 
            // btnHelp
            // 
            this.btnHelp.Location = new System.Drawing.Point(254, 20);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(88, 25);
            this.btnHelp.TabIndex = 2;
            this.btnHelp.Text = "Help";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(151, 20);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(46, 20);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(88, 25);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.splitContainer1);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(0, 88);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(651, 377);
            this.panel3.TabIndex = 25;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.treeViewCategories);
            this.splitContainer1.Panel1.Padding = new System.Windows.Forms.Padding(20, 10, 10, 10);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.progProperties);
            this.splitContainer1.Panel2.Padding = new System.Windows.Forms.Padding(10, 10, 20, 10);
            this.splitContainer1.Size = new System.Drawing.Size(651, 377);
            this.splitContainer1.SplitterDistance = 167;
            this.splitContainer1.TabIndex = 0;
            // 
            // treeViewCategories
            // 
            this.treeViewCategories.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewCategories.Location = new System.Drawing.Point(20, 10);
            this.treeViewCategories.Name = "treeViewCategories";
            treeNode1.Name = "General";
            treeNode1.Text = "General";
            this.treeViewCategories.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1});
            this.treeViewCategories.ShowLines = false;
            this.treeViewCategories.Size = new System.Drawing.Size(137, 357);
            this.treeViewCategories.TabIndex = 1;
            this.treeViewCategories.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewCategories_AfterSelect);
            // 
            // progProperties
            // 
            this.progProperties.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progProperties.Location = new System.Drawing.Point(10, 10);
            this.progProperties.Name = "progProperties";
            this.progProperties.Size = new System.Drawing.Size(450, 357);
            this.progProperties.TabIndex = 0;
            this.progProperties.ToolbarVisible = false;
            this.progProperties.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.progProperties_PropertyValueChanged);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::GalbeNor.SqlServer.Hadoop.Properties.Resources.ooziewebapitask;
            this.pictureBox1.Location = new System.Drawing.Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(73, 70);
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // OozieWebAPITaskEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(651, 522);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "OozieWebAPITaskEditor";
            this.Text = "Oozie Web API Task Editor";
            this.Load += new System.EventHandler(this.OozieWebAPITaskEditor_Load);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

    }
}
