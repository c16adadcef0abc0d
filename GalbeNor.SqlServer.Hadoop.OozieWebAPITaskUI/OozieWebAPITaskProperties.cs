/*
 * Holds the settings for one Oozie web service call as an object that a property grid can edit,
 * and is filled from the variables of an SSIS TaskHost. The nested StringConverter classes give
 * several properties a closed drop-down list of allowed values. Picking an Operation is what
 * drives the request: its setter writes the HTTP method, the URL path prefix and the job action
 * into fields that PathPrefix, CRUDMethod and Action only read. The constructor must run before
 * any variable-backed property is edited, because it fills the static list that the variable
 * drop-downs show.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Resources;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Design;
using Microsoft.SqlServer.Dts.Runtime.Design;
namespace GalbeNor.SqlServer.Hadoop
{
    [DefaultProperty("Name")]
    class OozieWebAPITaskProperties
    {
        /// <summary>
        /// Supplies the drop-down for the properties that name an SSIS variable (SourceVariable,
        /// DestinationVariable and JobNameVariable). All three read the same static list.
        /// </summary>
        protected internal class VariablesPropertyConverter : StringConverter 
        {
            /// <summary>
            /// The list is static, so every instance of the converter shares it. Constructing
            /// another OozieWebAPITaskProperties clears and refills it, which changes the choices
            /// offered by every grid that uses this converter.
            /// </summary>
            public static List<string> values = new List<string>();
            public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
            {
                return true;
            }
            /// <summary>
            /// Returning true for exclusive makes the grid accept only values from the list, so a
            /// variable name cannot be typed in freely.
            /// </summary>
            public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context)
            {
                return true;
            }
            public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                // The shared list is sorted in place on each call, so the qualified names appear
                // alphabetically whatever order the TaskHost enumerated them in.
                values.Sort();
                return new TypeConverter.StandardValuesCollection(values);
            }
        }

        /// <summary>
        /// Offers in the grid every operation that the Operation setter and CRUDMethod handle.
        /// </summary>
        internal class OperationPropertyConverter : StringConverter
        {
            public override Boolean GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                return true;
            }
            public override Boolean GetStandardValuesExclusive(ITypeDescriptorContext context)
            {
                return true;
            }
            public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                // Each string here must match a case label in the Operation setter and in the
                // CRUDMethod getter. An operation added here but not to both switches falls to
                // their default branches and is sent as a GET.
                return new TypeConverter.StandardValuesCollection(new string[] {
                    "GET STATUS", "SET STATUS", "GET VERSIONS", "GET OS-ENV", "GET JAVA-SYS-PROPERTIES", "GET CONFIGURATION",
                    "GET INSTRUMENTATION", "GET BUILD-VERSION", "GET AVAILABLE-TIMEZONES", "GET QUEUE-DUMP", "GET JOBS", "GET BULK JOBS",
                    "GET JOB", "SET COORDINATOR JOB", "START JOB", "SUSPEND JOB", "RESUME JOB", "DRYRUN JOB", "CHANGE JOB", "RE-RUN JOB",
                    "KILL JOB", "RE-RUN COORDINATOR JOB", "RE-RUN BUNDLE JOB", "SUBMIT JOB"
                    }
                );
            }
        }

        /// <summary>
        /// Offers the three Oozie system modes for SystemMode. The list is exclusive, so no other
        /// mode can be picked in the grid.
        /// </summary>
        internal class StatusPropertyConverter : StringConverter
        {
            public override Boolean GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                return true;
            }
            public override Boolean GetStandardValuesExclusive(ITypeDescriptorContext context)
            {
                return true;
            }
            public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                return new TypeConverter.StandardValuesCollection(new string[] {
                    "NORMAL",
                    "NOWEBSERVICE",
                    "SAFEMODE"
                    }
                );
            }
        }

        /// <summary>
        /// Lists the job actions that the Operation setter can write into _action, plus an empty
        /// entry that matches the field's initial value. Action itself has no setter, so this list
        /// only governs how the value is displayed.
        /// </summary>
        internal class ActionPropertyConverter : StringConverter
        {
            public override Boolean GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                return true;
            }
            public override Boolean GetStandardValuesExclusive(ITypeDescriptorContext context)
            {
                return true;
            }
            public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                return new TypeConverter.StandardValuesCollection(new string[] {
                    "",
                    "start",
                    "suspend",
                    "resume",
                    "kill",
                    "dryrun",
                    "rerun",
                    "change",
                    "coord-rerun",
                    "bundle-rerun"
                    }
                );
            }
        }

        /// <summary>
        /// Supplies the closed list of job types that the grid offers for JobType.
        /// </summary>
        internal class JobTypePropertyConverter : StringConverter
        {
            public override Boolean GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                return true;
            }
            public override Boolean GetStandardValuesExclusive(ITypeDescriptorContext context)
            {
                return true;
            }
            public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                return new TypeConverter.StandardValuesCollection(new string[] {
                    "standard ",
                    "mapreduce",
                    "pig",
                    "hive"
                    }
                );
            }
        }

        /// <summary>
        /// Supplies the choices for Show. ShowKillFlag only applies when Show is set to graph.
        /// </summary>
        internal class ShowPropertyConverter : StringConverter
        {
            public override Boolean GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                return true;
            }
            public override Boolean GetStandardValuesExclusive(ITypeDescriptorContext context)
            {
                return true;
            }
            public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                return new TypeConverter.StandardValuesCollection(new string[] {
                    "info",
                    "definition",
                    "log",
                    "graph"
                    }
                );
            }
        }

        License license = null;

        /// <summary>
        /// Reads only taskHost.Variables; the service provider argument is not stored. A null
        /// taskHost would throw a NullReferenceException as soon as the loop starts.
        /// </summary>
        public OozieWebAPITaskProperties(TaskHost taskHost, IServiceProvider serviceprovider)
        {
            // Setup the variable converter
            VariablesPropertyConverter.values.Clear();
            // Clearing first and then adding means the drop-down reflects only the variables of
            // this TaskHost, not those left over from a previously opened task.
            foreach (Variable variable in taskHost.Variables)
            {
                // System variables and variables of any type other than String are skipped, so
                // only user variables that can hold a path or a name are offered.
                if (!variable.SystemVariable && variable.DataType == System.TypeCode.String)
                {
                    // The qualified name includes the namespace prefix, which keeps two variables
                    // with the same short name in different namespaces apart in the list.
                    VariablesPropertyConverter.values.Add(variable.QualifiedName);
                }
            }
        }

        #region general properties
        private string host = "";
        [Category("General"),
        Description("Specifies the Oozie gateway host."),
        Browsable(true)]
        public string Host
        {
            get
            {
                return host; 
            }
            set { host = value; }
        }

        /// <summary>
        /// Used together with Host to address the Oozie server.
        /// </summary>
        private int port = 11000;
        [Category("General"),
        Description("Specifies the Oozie gateway port."),
        Browsable(true)]
        public int Port
        {
            get { return port; }
            set { port = value; }
        }

        /// <summary>
        /// The initial value "STATUS" is not one of the converter's entries. Until an operation is
        /// picked, CRUDMethod therefore takes its default branch and returns GET, while PathPrefix
        /// keeps its own initial admin status path.
        /// </summary>
        private string operation = "STATUS";
        [Category("General"),
        Description("Specifies the Oozie operation to perform."),
        Browsable(true),
        TypeConverter(typeof(OperationPropertyConverter))]
        public string Operation
        {
            get 
            {
                return operation;
            }
            // Setting an operation is the only way PathPrefix, the crudMethod field and Action
            // change, because those three have no public setters. The property grid calls this
            // setter whenever the user picks an entry from the drop-down.
            set 
            {
                // The raw value is stored before the switch runs, so even an unlisted string is
                // kept and later read by the CRUDMethod getter.
                operation = value;
                // Admin and listing operations set only crudMethod and pathPrefix. They leave
                // _action at whatever a previous job operation wrote; for example, START JOB
                // followed by GET STATUS still leaves Action at "start".
                switch (value)
                {
                    case "GET STATUS":
                        crudMethod = "GET";
                        pathPrefix = "/oozie/v1/admin/status";
                        break;
                    case "SET STATUS":
                        crudMethod = "PUT";
                        pathPrefix = "/oozie/v1/admin/status";
                        break;
                    // Unlike the other admin paths, this one has no /v1 segment.
                    case "GET VERSIONS":
                        crudMethod = "GET";
                        pathPrefix = "/oozie/versions";
                        break;
                    case "GET OS-ENV":
                        crudMethod = "GET";
                        pathPrefix = "/oozie/v1/admin/os-env";
                        break;
                    case "GET JAVA-SYS-PROPERTIES":
                        crudMethod = "GET";
                        pathPrefix = "/oozie/v1/admin/java-sys-properties";
                        break;
                    case "GET CONFIGURATION":
                        crudMethod = "GET";
                        pathPrefix = "/oozie/v1/admin/configuration";
                        break;
                    case "GET INSTRUMENTATION":
                        crudMethod = "GET";
                        pathPrefix = "/oozie/v1/admin/instrumentation";
                        break;
                    case "GET BUILD-VERSION":
                        crudMethod = "GET";
                        pathPrefix = "/oozie/v1/admin/build-version";
                        break;
                    case "GET AVAILABLE-TIMEZONES":
                        crudMethod = "GET";
                        pathPrefix = "/oozie/v1/admin/available-timezones";
                        break;
                    case "GET QUEUE-DUMP":
                        crudMethod = "GET";
                        pathPrefix = "/oozie/v1/admin/queue-dump";
                        break;
                    // GET JOBS and GET BULK JOBS produce the same method and path. Anything that
                    // tells them apart has to come from the query string properties such as Bulk,
                    // not from this switch.
                    case "GET JOBS":
                        crudMethod = "GET";
                        pathPrefix = "/oozie/v1/jobs";
                        break;
                    case "GET BULK JOBS":
                        crudMethod = "GET";
                        pathPrefix = "/oozie/v1/jobs";
                        break;
                    // All single-job operations use this prefix, which ends in a slash, unlike the
                    // admin and jobs paths.
                    case "GET JOB":
                        crudMethod = "GET";
                        pathPrefix = "/oozie/v1/job/";
                        break;
                    // SET COORDINATOR JOB and CHANGE JOB produce the same method, path and action.
                    // The Value property holds the kind of coordinator change to apply.
                    case "SET COORDINATOR JOB":
                        crudMethod = "PUT";
                        pathPrefix = "/oozie/v1/job/";
                        _action = "change";
                        break;
                    case "START JOB":
                        crudMethod = "PUT";
                        pathPrefix = "/oozie/v1/job/";
                        _action = "start";
                        break;
                    case "SUSPEND JOB":
                        crudMethod = "PUT";
                        pathPrefix = "/oozie/v1/job/";
                        _action = "suspend";
                        break;
                    case "RESUME JOB":
                        crudMethod = "PUT";
                        pathPrefix = "/oozie/v1/job/";
                        _action = "resume";
                        break;
                    case "DRYRUN JOB":
                        crudMethod = "PUT";
                        pathPrefix = "/oozie/v1/job/";
                        _action = "dryrun";
                        break;
                    case "CHANGE JOB":
                        crudMethod = "PUT";
                        pathPrefix = "/oozie/v1/job/";
                        _action = "change";
                        break;
                    case "RE-RUN JOB":
                        crudMethod = "PUT";
                        pathPrefix = "/oozie/v1/job/";
                        _action = "rerun";
                        break;
                    case "KILL JOB":
                        crudMethod = "PUT";
                        pathPrefix = "/oozie/v1/job/";
                        _action = "kill";
                        break;
                    case "RE-RUN COORDINATOR JOB":
                        crudMethod = "PUT";
                        pathPrefix = "/oozie/v1/job/";
                        _action = "coord-rerun";
                        break;
                    case "RE-RUN BUNDLE JOB":
                        crudMethod = "PUT";
                        pathPrefix = "/oozie/v1/job/";
                        _action = "bundle-rerun";
                        break;
                    // Submitting is the only operation sent as POST. It targets the jobs
                    // collection rather than a single job, and it still sets the action to
                    // "start".
                    case "SUBMIT JOB":
                        crudMethod = "POST";
                        pathPrefix = "/oozie/v1/jobs";
                        _action = "start";
                        break;
                    // An unrecognised value only forces the method to GET. pathPrefix and _action
                    // keep their previous values, so the request goes to whatever path the last
                    // recognised operation chose.
                    default:
                        crudMethod = "GET";
                        break;
                }
            }
        }

        /// <summary>
        /// Read-only in the grid and exposed without a setter, so the Operation setter is its only
        /// writer.
        /// </summary>
        private string pathPrefix = "/oozie/v1/admin/status";
        [Category("General"),
        Description("Specifies the Oozie path prefix."),
        Browsable(true),
        ReadOnly(true)]
        public string PathPrefix
        {
            get { return pathPrefix; }
        }

        /// <summary>
        /// The setter writes this field, but the CRUDMethod getter does not read it; the getter
        /// derives the method from operation on its own.
        /// </summary>
        private string crudMethod = "GET";
        [Category("General"),
        Description("Specifies the HTTP CRUD operation to perform."),
        Browsable(true),
        ReadOnly(true)]
        public string CRUDMethod
        {
            // Derives the method from the operation string instead of returning the crudMethod
            // field. The mapping repeats the one in the Operation setter: SUBMIT JOB gives POST,
            // SET STATUS and the job-changing operations give PUT, and everything else gives GET.
            // Any change to one switch must be made in the other as well.
            get 
            { 
                switch(operation)
                {
                    case "GET STATUS":
                        return "GET";
                    case "SET STATUS":
                        return "PUT";
                    case "GET VERSIONS":
                        return "GET";
                    case "GET OS-ENV":
                        return "GET";
                    case "GET JAVA-SYS-PROPERTIES":
                        return "GET";
                    case "GET CONFIGURATION":
                        return "GET";
                    case "GET INSTRUMENTATION":
                        return "GET";
                    case "GET BUILD-VERSION":
                        return "GET";
                    case "GET AVAILABLE-TIMEZONES":
                        return "GET";
                    case "GET QUEUE-DUMP":
                        return "GET";
                    case "GET JOBS":
                        return "GET";
                    case "GET BULK JOBS":
                        return "GET";
                    case "GET JOB":
                        return "GET";
                    case "SET COORDINATOR JOB":
                        return "PUT";
                    case "START JOB":
                        return "PUT";
                    case "SUSPEND JOB":
                        return "PUT";
                    case "RESUME JOB":
                        return "PUT";
                    case "DRYRUN JOB":
                        return "PUT";
                    case "CHANGE JOB":
                        return "PUT";
                    case "RE-RUN JOB":
                        return "PUT";
                    case "KILL JOB":
                        return "PUT";
                    case "RE-RUN COORDINATOR JOB":
                        return "PUT";
                    case "RE-RUN BUNDLE JOB":
                        return "PUT";
                    case "SUBMIT JOB":
                        return "POST";
                    // The initial "STATUS" value and any string missing from the list both land
                    // here and return GET.
                    default:
                        return "GET";
                }
            }
        }
        #endregion

        #region source properties
        // Source properties
        private string sourcePath = "";
        /// <summary>
        /// Browsable(false) hides the source properties from the property grid, so they can only be
        /// set through code. RefreshProperties.All makes the grid re-read every property after this
        /// one changes.
        /// </summary>
        [Category("Source Parameters"),
        Description("Specifies the path to the source file."),
        RefreshProperties(RefreshProperties.All),
        Browsable(false)]
        public string SourcePath
        {
            get { return sourcePath; }
            set { sourcePath = value; }
        }

        private string sourceVariable = "";
        /// <summary>
        /// The value is limited to the qualified names collected by the constructor. It is empty
        /// until a variable is picked.
        /// </summary>
        [Category("Source Parameters"),
        Description("Specifies the variable that contains the path of the source file."),
        RefreshProperties(RefreshProperties.All),
        TypeConverter(typeof(VariablesPropertyConverter)),
        Browsable(false)]
        public string SourceVariable
        {
            get { return sourceVariable; }
            set { sourceVariable = value; }
        }

        private string _sourcePathSource = "";
        private Variable _sourceVariableSource = null;

        /// <summary>
        /// Selects whether the source is taken from SourcePath or from the variable named in
        /// SourceVariable. This class only stores the flag.
        /// </summary>
        private bool isSourcePathVariable = false;
        [Category("Source Parameters"),
        Description("Indicates whether the source path is stored in a variable."),
        Browsable(false)]
        public bool IsSourcePathVariable
        {
            get { return isSourcePathVariable; }
            set { isSourcePathVariable = value; }
        }

        #endregion

        #region destination properties
        // destination properties
        private string destinationPath = "";
        /// <summary>
        /// Unlike the source and job groups, the destination properties are browsable, so the user
        /// can edit them directly in the grid.
        /// </summary>
        [Category("Destination Parameters"),
        Description("Specifies the path to the destination file."),
        RefreshProperties(RefreshProperties.All),
        Browsable(true)]
        public string DestinationPath
        {
            get { return destinationPath; }
            set { destinationPath = value; }
        }

        private string destinationVariable = "";
        /// <summary>
        /// Draws on the same shared list of string variables as SourceVariable and JobNameVariable.
        /// </summary>
        [Category("Destination Parameters"),
        Description("Specifies the variable that contains the path of the destination file."),
        RefreshProperties(RefreshProperties.All),
        TypeConverter(typeof(VariablesPropertyConverter)),
        Browsable(true)]
        public string DestinationVariable
        {
            get { return destinationVariable; }
            set { destinationVariable = value; }
        }

        private string _destinationPathSource = "";
        private Variable _destinationVariableSource = null;

        /// <summary>
        /// Chooses between DestinationPath and DestinationVariable as the destination value.
        /// </summary>
        private bool isDestinationPathVariable = false;
        [Category("Destination Parameters"),
        Description("Indicates whether the destination path is stored in a variable."),
        Browsable(true)]
        public bool IsDestinationPathVariable
        {
            get { return isDestinationPathVariable; }
            set { isDestinationPathVariable = value; }
        }
        #endregion

        #region job properites
        /// <summary>
        /// Hidden from the grid like the source properties. Together with JobNameVariable and
        /// IsJobNameVariable it follows the same literal-or-variable pattern.
        /// </summary>
        private string jobName = "";
        [Category("Job Parameters"),
        Description("Specifies the Oozie job name."),
        RefreshProperties(RefreshProperties.All),
        Browsable(false)]
        public string JobName
        {
            get {return jobName;}
            set {jobName = value;}
        }


        private string jobNameVariable = "";
        /// <summary>
        /// Offers the same qualified variable names that the constructor collected for the other
        /// variable-backed properties.
        /// </summary>
        [Category("Job Parameters"),
        Description("Specifies the variable that contains the Oozie job name."),
        RefreshProperties(RefreshProperties.All),
        TypeConverter(typeof(VariablesPropertyConverter)),
        Browsable(false)]
        public string JobNameVariable 
        {
            get {return jobNameVariable;}
            set {jobNameVariable = value;}
        }

        private string _jobNameSource = "";
        private Variable _jobNameVariableSource = null;

        /// <summary>
        /// Chooses between JobName and the variable named in JobNameVariable as the job name.
        /// </summary>
        private bool isJobNameVariable = false;
        [Category("Job Parameters"),
        Description("Indicates whether the job name is stored in a variable."),
        Browsable(false)]
        public bool IsJobNameVariable
        {
            get { return isJobNameVariable; }
            set { isJobNameVariable = value; }
        }
        #endregion

        #region query string properties for webservice API
        /// <summary>
        /// Restricted by StatusPropertyConverter to NORMAL, NOWEBSERVICE or SAFEMODE. It is the
        /// mode SET STATUS would apply.
        /// </summary>
        private string _systemMode = "NORMAL"; 
        [Category("Admin"),
        Description("Specifies the Oozie system mode."),
        Browsable(false),
        TypeConverter(typeof(StatusPropertyConverter))]
        public string SystemMode 
        { 
            get {return _systemMode;}
            set {_systemMode = value;}
        }

        /// <summary>
        /// Starts empty, which matches the first entry of ActionPropertyConverter. Only the
        /// Operation setter changes it, and only for the job operations and SUBMIT JOB.
        /// </summary>
        private string _action = "";
        [Category("Query String Options"),
        Description("Specifies the Oozie job action to perform."),
        Browsable(false),
        TypeConverter(typeof(ActionPropertyConverter)),
        ReadOnly(true)]
        public string Action
        {
            // No setter is declared, so the grid's ReadOnly flag and this missing setter together
            // make Operation the only way to change the value.
            get { return _action; }
        }

        /// <summary>
        /// Starts empty, which is not one of the JobTypePropertyConverter entries, so the grid
        /// shows an empty value until a type is picked.
        /// </summary>
        private string _jobType = "";
        [Category("Query String Options"),
        Description("Specifies the Oozie job type to performn."),
        Browsable(false),
        TypeConverter(typeof(JobTypePropertyConverter))]
        public string JobType 
        { 
            get {return _jobType;}
            set {_jobType = value;}
        }

        /// <summary>
        /// Plain on/off switch. This class does not tie it to any particular operation.
        /// </summary>
        private bool _refreshFlag = false;
        [Category("Query String Options"),
        Description("Indicates to refresh an action's input and output events."),
        Browsable(false)]
        public bool RefreshFlag 
        { 
            get {return _refreshFlag;}
            set {_refreshFlag = value;}
        }

        /// <summary>
        /// Independent of RefreshFlag; both simply store the value they are given.
        /// </summary>
        private bool _nocleanupFlag = false;
        [Category("Query String Options"),
        Description("Indicates to cleanup output events for the rerun actions."),
        Browsable(false)]
        public bool NoCleanupFlag 
        { 
            get {return _nocleanupFlag;}
            set {_nocleanupFlag = value;}
        }

        /// <summary>
        /// Free text with no converter, so the grid accepts any string.
        /// </summary>
        private string _type = "";
        [Category("Query String Options"),
        Description("Specifies the type of rerun action."),
        Browsable(false)]
        public string Type 
        { 
            get {return _type;}
            set {_type = value;}
        }

        private string _scope = "";
        [Category("Query String Options"),
        Description("Specifies the scope of the rerun action."),
        Browsable(false)]
        public string Scope 
        { 
            get {return _scope;}
            set {_scope = value;}
        }

        /// <summary>
        /// Free text. The allowed kinds of change are given only in the description, not enforced
        /// by a converter.
        /// </summary>
        private string _value = "";
        [Category("Query String Options"),
        Description("Specifies the type of coordinator job change to apply {endtime/concurrency/pausetime}."),
        Browsable(false)]
        public string Value 
        { 
            get {return _value;}
            set {_value = value;}
        }

        /// <summary>
        /// Free text that is stored unchanged; no format is checked here.
        /// </summary>
        private string _filter = "";
        [Category("Query String Options"),
        Description("Specifies the filter to apply when listing job information."),
        Browsable(false)]
        public string Filter 
        { 
            get {return _filter;}
            set {_filter = value;}
        }

        /// <summary>
        /// Pagination starts at 1 rather than 0 by default.
        /// </summary>
        private int _offset = 1;
        [Category("Query String Options"),
        Description("Specifies the start position of pagination when listing job information."),
        Browsable(false)]
        public int Offset 
        { 
            get {return _offset;}
            set {_offset = value;}
        }

        /// <summary>
        /// Defaults to 0. No lower or upper bound is enforced, so negative values are stored as
        /// given.
        /// </summary>
        private int _length = 0;
        [Category("Query String Options"),
        Description("Specifies the number in pagination when listing job information."),
        Browsable(false)]
        public int Length 
        { 
            get {return _length;}
            set {_length = value;}
        }

        /// <summary>
        /// Stored as free text, so a zone name that does not exist is not rejected here.
        /// </summary>
        private string _timeZone = "GMT";
        [Category("Query String Options"),
        Description("Specifies the time zone in which to display when listing job information."),
        Browsable(false)]
        public string TimeZone 
        { 
            get {return _timeZone;}
            set {_timeZone = value;}
        }

        private string _bulk = "";
        [Category("Query String Options"),
        Description("Specifies the bulk response for all actions when listing job information."),
        Browsable(false)]
        public string Bulk 
        { 
            get {return _bulk;}
            set {_bulk = value;}
        }

        /// <summary>
        /// Starts empty, which is not one of the four ShowPropertyConverter values, until the user
        /// picks one.
        /// </summary>
        private string _show = "";
        [Category("Query String Options"),
        Description("Indicates to show job definition, log or graph informaiton when listing job information."),
        Browsable(false),
        TypeConverter(typeof(ShowPropertyConverter))]
        public string Show 
        { 
            get {return _show;}
            set {_show = value;}
        }

        /// <summary>
        /// Only meaningful when Show is set to graph, but nothing here enforces that.
        /// </summary>
        private bool _showKillFlag = false;
        [Category("Query String Options"),
        Description("Indicates whether or not to show kill node in the graph when Show is set to graph."),
        Browsable(false)]
        public bool ShowKillFlag 
        { 
            get {return _showKillFlag;}
            set {_showKillFlag = value;}
        }

        /// <summary>
        /// Stored independently of every other property; the Operation setter never reads or writes
        /// it.
        /// </summary>
        private bool _startJobFlag = false;
        [Category("Query String Options"),
        Description("Indicates whether or not to show kill node in the graph when Show is set to graph."),
        Browsable(false)]
        public bool StartJobFlag 
        { 
            get {return _startJobFlag;}
            set {_startJobFlag = value;}
        }
        #endregion
        
    }
}
