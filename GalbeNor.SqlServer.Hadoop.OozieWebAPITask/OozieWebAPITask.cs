/*
 * Implements an SSIS task that calls the Oozie web services HTTP API and writes each response body
 * to a destination file. Setting Operation fills the HTTP method, the path prefix and, for job
 * actions, the Oozie action. Execute first runs the same checks that Validate uses. It then
 * resolves the source path, destination path and job name, either from literal properties or from
 * package variables, builds the request URL for the chosen operation, and hands it to one of four
 * sender methods. The resolved values live in fields that Execute sets and the senders read, so
 * the senders work only after that resolution step. Settings are saved and restored as XML
 * attributes, and nested converters supply the designer's drop-down lists.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.SqlServer.Dts.Runtime;
using DTSProductLevel = Microsoft.SqlServer.Dts.Runtime.DTSProductLevel;
using Variable = Microsoft.SqlServer.Dts.Runtime.Variable;

namespace GalbeNor.SqlServer.Hadoop
{
	/// <summary>
	/// These attributes register the class as an SSIS task for the designer. UITypeName is an
	/// assembly-qualified type name, so its version, culture and public key token must match the
	/// editor assembly as deployed, or the editor type cannot be resolved.
	/// </summary>
	[DtsTask(DisplayName="Oozie Web API Task", IconResource = "GalbeNor.SqlServer.Hadoop.ooziewebapitask.ico",
			UITypeName = "GalbeNor.SqlServer.Hadoop.OozieWebAPITaskInterface, " +
			"GalbeNor.SqlServer.Hadoop.OozieWebAPITaskUI, " +
			"Version=1.0.0.0, Culture=Neutral,PublicKeyToken=d10ddb49ca985110",
			TaskContact = "Oozie Web API Task; GalbeNor", TaskType="OozieWebAPITask",
			Description = "Works with Oozie Web gateway servers. Manage oozie workflows. For example, can submit and execute Oozie jobs in Hadoop.",
			RequiredProductLevel = DTSProductLevel.None)]
	[System.ComponentModel.LicenseProvider(typeof(RegistryLicenseProvider))]
	[Guid("624c0f94-7344-4244-9423-3d57e70e84e6")]
	public class OozieWebAPITask : Task, IDTSComponentPersist
	{
		#region Task member variables
		/// <summary>
		/// An empty host fails ValidationProperties, so a new task cannot validate or run until
		/// Host is set.
		/// </summary>
		private string	host = "";
		/// <summary>
		/// Only zero is rejected before run time; any other value is formatted straight into the
		/// URL authority.
		/// </summary>
		private int		port = 11000;
		/// <summary>
		/// The defaults for operation, pathPrefix and crudMethod equal the GET STATUS entry of the
		/// Operation setter, so a new instance is consistent without the setter having run.
		/// </summary>
		private string	operation = "GET STATUS";
		private string	pathPrefix = "/oozie/v1/admin/status";
		private string	crudMethod = "GET";
		/// <summary>
		/// The literal source path is used when isSourcePathVariable is false; only SubmitJob reads
		/// the resolved file.
		/// </summary>
		private string	sourcePath = "";
		private string	sourceVariable = "";
		/// <summary>
		/// Execute fills this with the resolved source path, and SubmitJob opens it, so its value
		/// is valid only during Execute.
		/// </summary>
		private string	_sourcePathSource = "";
		private bool	isSourcePathVariable = false;
		/// <summary>
		/// Execute sets this from FindVariable; it may be null when the variable name is not found.
		/// </summary>
		private Variable _sourceVariableSource;
		private string	destinationPath = "";
		private string	destinationVariable = "";
		/// <summary>
		/// Execute fills this with the resolved destination path; every sender creates or
		/// overwrites this file with the response.
		/// </summary>
		private string	_destinationPathSource = "";
		private bool	isDestinationPathVariable = false;
		private Variable _destinationVariableSource;
		private string	jobName = "";
		private string	jobNameVariable = "";
		/// <summary>
		/// The resolved job id, appended directly after the "/oozie/v1/job/" prefix in the job
		/// URLs.
		/// </summary>
		private string	_jobNameSource = "";
		private bool	isJobNameVariable = false;
		private Variable _jobNameVariableSource;
		/// <summary>
		/// Sent as the systemmode query value for SET STATUS; validation only checks that it is not
		/// blank.
		/// </summary>
		private string	_systemMode = "";
		/// <summary>
		/// Holds the Oozie action word put into job URLs; it changes only through the Operation
		/// setter or LoadFromXML.
		/// </summary>
		private string	_action = "";
		/// <summary>
		/// Compared untrimmed with "standard " when SUBMIT JOB builds its URL.
		/// </summary>
		private string	_jobType = "";
		/// <summary>
		/// The refresh and nocleanup flags go into the rerun URLs through bool.ToString, as "True"
		/// or "False".
		/// </summary>
		private bool	_refreshFlag = false;
		private bool	_nocleanupFlag = false;
		private string	_type = "";
		private string	_scope = "";
		/// <summary>
		/// Sent as the value parameter, only by SET COORDINATOR JOB.
		/// </summary>
		private string	_value = "";
		/// <summary>
		/// A blank filter makes GET JOBS send no query string at all.
		/// </summary>
		private string	_filter = "";
		/// <summary>
		/// Zero offset or length is removed from the GET JOBS and GET BULK JOBS query strings
		/// rather than sent as 0.
		/// </summary>
		private int		_offset = 0;
		private int		_length = 0;
		/// <summary>
		/// GMT is the default; the list URLs add a timezone parameter only when this is non-blank
		/// after trimming.
		/// </summary>
		private string	_timeZone = "GMT";
		private string	_bulk = "";
		private string	_show = "";
		private bool	_showKillFlag = false;
		/// <summary>
		/// When set, SUBMIT JOB adds action=start to its URL.
		/// </summary>
		private bool	_startJobFlag = false;
		#endregion

		#region Task properties

		/// <summary>
		/// The setter stores any string without checks; the empty string is caught later by
		/// ValidationProperties.
		/// </summary>
		[Category("General"), Browsable(true), Description("Specifies the Oozie gateway host.")]
		public string Host
		{
			get { return host; }
			set { host = value; }
		}

		[Category("General"), Browsable(true), Description("Specifies the Oozie gateway port.")]
		public int Port
		{
			get { return port; }
			set { port = value; }
		}

		/// <summary>
		/// The exclusive standard-values converter limits designer choices to the operation names
		/// the setter and Execute recognise.
		/// </summary>
		[Category("General"), Browsable(true), Description("Specifies the Oozie operation to perform."),
		TypeConverter(typeof(OperationPropertyConverter))]
		public string Operation
		{
			get { return operation; }
			// Setting Operation also sets crudMethod, pathPrefix and, for job actions, _action.
			// Action has no setter, so this is the only way _action changes outside LoadFromXML.
			// Operations without an action leave the previous _action in place.
			set { 
				// The name is stored before the switch, so even an unrecognised operation is kept
				// and later rejected by validation.
				operation = value; 
				// For example, "KILL JOB" sets crudMethod to "PUT", pathPrefix to "/oozie/v1/job/"
				// and _action to "kill"; Execute then appends the job id and "?action=kill".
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
					case "GET JOBS":
						crudMethod = "GET";
						pathPrefix = "/oozie/v1/jobs";
						break;
					// Both list operations share the same path; they differ only in the query
					// string that Execute builds.
					case "GET BULK JOBS":
						crudMethod = "GET";
						pathPrefix = "/oozie/v1/jobs";
						break;
					// The trailing slash lets Execute append the job id without adding a
					// separator.
					case "GET JOB":
						crudMethod = "GET";
						pathPrefix = "/oozie/v1/job/";
						break;
					// This operation and CHANGE JOB both set the action "change", but Execute
					// sends this one through BasicWebRequest and CHANGE JOB through SubmitJob with
					// a file body.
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
					// SUBMIT JOB posts to the jobs collection. It sets _action to "start", but
					// Execute builds the URL from _startJobFlag and never reads _action for this
					// operation.
					case "SUBMIT JOB":
						crudMethod = "POST";
						pathPrefix = "/oozie/v1/jobs";
						_action = "start";
						break;
					// An unknown operation keeps the previous pathPrefix and only resets the
					// method to GET. Both Execute and ValidationProperties then fail in their
					// default cases.
					default:
						crudMethod = "GET";
						break;
				}
			}
		}

		/// <summary>
		/// There is no setter: the value changes only through the Operation setter or LoadFromXML.
		/// </summary>
		[Category("General"), Browsable(true), ReadOnly(true), 
		Description("Specifies the Oozie path prefix.")]
		public string PathPrefix
		{
			get { return pathPrefix; }
		}

		[Category("General"), Browsable(true), ReadOnly(true), 
		Description("Specifies the HTTP CRUD operation to perform.")]
		public string CRUDMethod
		{
			// This getter computes its value from operation rather than returning crudMethod, but
			// the senders use the crudMethod field. Both must stay in step with the Operation
			// setter's table.
			get
			{
				// For example, operation "SUBMIT JOB" gives "POST", and an unknown name falls to
				// the default "GET", the same method the setter assigns.
				switch (operation)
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
					default:
						return "GET";
				}
			}
		}

		/// <summary>
		/// Hidden from the property grid; RefreshProperties.All makes the grid re-read every
		/// property when this one changes.
		/// </summary>
		[Category("Source Parameters"), Browsable(false), RefreshProperties(RefreshProperties.All),
		Description("Specifies the path to the source file.")]
		public string SourcePath
		{
			get { return sourcePath; }
			set { sourcePath = value; }
		}
		
		/// <summary>
		/// Holds a qualified variable name, which FindVariable must match exactly against
		/// QualifiedName.
		/// </summary>
		[Category("Source Parameters"), Browsable(false), RefreshProperties(RefreshProperties.All),
		Description("Specifies the variable that contains the path of the source file.")]
		[TypeConverter(typeof(VariablesPropertyConverter))]
		public string SourceVariable
		{
			get { return sourceVariable; }
			set { sourceVariable = value; }
		}
		
		/// <summary>
		/// Selects whether Execute uses SourceVariable or SourcePath; validation checks only the
		/// one that is selected.
		/// </summary>
		[Category("Source Parameters"), Browsable(false), 
		Description("Indicates whether the source path is stored in a variable.")]
		public bool IsSourcePathVariable
		{
			get { return isSourcePathVariable; }
			set { isSourcePathVariable = value; }
		}

		/// <summary>
		/// Unlike the source and job-name properties, the destination properties are visible in the
		/// grid, since every operation needs a destination.
		/// </summary>
		[Category("Destination Parameters"), Browsable(true), RefreshProperties(RefreshProperties.All),
		Description("Specifies the path to the destination file.")]
		public string DestinationPath
		{
			get { return destinationPath; }
			set { destinationPath = value; }
		}
		
		/// <summary>
		/// The chosen variable must hold a string, because GetFilePathSource casts its value to
		/// String.
		/// </summary>
		[Category("Destination Parameters"), Browsable(true), RefreshProperties(RefreshProperties.All),
		Description("Specifies the variable that contains the path of the destination file."),
		TypeConverter(typeof(VariablesPropertyConverter))]
		public string DestinationVariable
		{
			get { return destinationVariable; }
			set { destinationVariable = value; }
		}
		
		[Category("Destination Parameters"), Browsable(true), 
		Description("Indicates whether the destination path is stored in a variable.")]
		public bool IsDestinationPathVariable
		{
			get { return isDestinationPathVariable; }
			set { isDestinationPathVariable = value; }
		}

		/// <summary>
		/// Used as the job id in every job-specific URL; validation requires it for those
		/// operations unless IsJobNameVariable is set.
		/// </summary>
		[Category("Job Parameters"), Browsable(false), RefreshProperties(RefreshProperties.All),
		Description("Specifies the Oozie job name.")]
		public string JobName
		{
			get { return jobName; }
			set { jobName = value; }
		}
		
		/// <summary>
		/// Resolved in Execute through FindVariable and GetFilePathSource, like the path variables.
		/// </summary>
		[Category("Job Parameters"), Browsable(false), RefreshProperties(RefreshProperties.All),
		Description("Specifies the variable that contains the Oozie job name."),
		TypeConverter(typeof(VariablesPropertyConverter))]
		public string JobNameVariable
		{
			get { return jobNameVariable; }
			set { jobNameVariable = value; }
		}
		
		/// <summary>
		/// When true, JobNameVariable is checked and resolved, and JobName is ignored.
		/// </summary>
		[Category("Job Parameters"), Browsable(false), 
		Description("Indicates whether the job name is stored in a variable.")]
		public bool IsJobNameVariable
		{
			get { return isJobNameVariable; }
			set { isJobNameVariable = value; }
		}
		
		/// <summary>
		/// The converter offers NORMAL, NOWEBSERVICE and SAFEMODE, and the chosen text is inserted
		/// as the systemmode query value.
		/// </summary>
		[Category("Admin"), Browsable(false), 
		Description("Specifies the Oozie system mode."),
		TypeConverter(typeof(StatusPropertyConverter))]
		public string SystemMode
		{
			get { return _systemMode; }
			set { _systemMode = value; }
		}

		/// <summary>
		/// SET COORDINATOR JOB reads this getter for its URL, while the other job URLs read _action
		/// directly; both give the same field.
		/// </summary>
		[Category("Query String Options"), Browsable(false), ReadOnly(false),
		Description("Specifies the Oozie job action to perform."),
		TypeConverter(typeof(ActionPropertyConverter))]
		public string Action
		{
			get { return _action; }
		}

		/// <summary>
		/// The value is chosen from JobTypePropertyConverter, whose "standard " entry carries a
		/// trailing space that Execute matches exactly.
		/// </summary>
		[Category("Query String Options"), Browsable(false),
		Description("Specifies the Oozie job type to performn."),
		TypeConverter(typeof(JobTypePropertyConverter))]
		public string JobType
		{
			get { return _jobType; }
			set { _jobType = value; }
		}

		/// <summary>
		/// Sent as refresh=True or refresh=False by both rerun operations.
		/// </summary>
		[Category("Query String Options"), Browsable(false),
		Description("Indicates to refresh an action's input and output events.")]
		public bool RefreshFlag
		{
			get { return _refreshFlag; }
			set { _refreshFlag = value; }
		}

		/// <summary>
		/// Sent as nocleanup=True or nocleanup=False by both rerun operations.
		/// </summary>
		[Category("Query String Options"), Browsable(false),
		Description("Indicates to cleanup output events for the rerun actions.")]
		public bool NoCleanupFlag
		{
			get { return _nocleanupFlag; }
			set { _nocleanupFlag = value; }
		}
		
		/// <summary>
		/// Only RE-RUN COORDINATOR JOB sends this, as the type parameter; it is not checked by
		/// validation.
		/// </summary>
		[Category("Query String Options"), Browsable(false),
		Description("Specifies the type of rerun action.")]
		public string Type
		{
			get { return _type; }
			set { _type = value; }
		}
		
		/// <summary>
		/// Sent as scope for coordinator reruns and as coord-scope for bundle reruns.
		/// </summary>
		[Category("Query String Options"), Browsable(false),
		Description("Specifies the scope of the rerun action.")]
		public string Scope
		{
			get { return _scope; }
			set { _scope = value; }
		}

		/// <summary>
		/// Required and sent only for SET COORDINATOR JOB, as value=.
		/// </summary>
		[Category("Query String Options"), Browsable(false),
		Description("Specifies the type of coordinator job change to apply {endtime/concurrency/pausetime}.")]
		public string Value
		{
			get { return _value; }
			set { _value = value; }
		}

		/// <summary>
		/// Inserted into the GET JOBS query as given, with no encoding.
		/// </summary>
		[Category("Query String Options"), Browsable(false),
		Description("Specifies the filter to apply when listing job information.")]
		public string Filter
		{
			get { return _filter; }
			set { _filter = value; }
		}
		
		/// <summary>
		/// A value of 0 removes the offset parameter from the list URLs.
		/// </summary>
		[Category("Query String Options"), Browsable(false),
		Description("Specifies the start position of pagination when listing job information.")]
		public int Offset
		{
			get { return _offset; }
			set { _offset = value; }
		}
		
		/// <summary>
		/// Sent as the len parameter; 0 removes it from the URL.
		/// </summary>
		[Category("Query String Options"), Browsable(false),
		Description("Specifies the number in pagination when listing job information.")]
		public int Length
		{
			get { return _length; }
			set { _length = value; }
		}
		
		/// <summary>
		/// Used by GET JOBS and GET BULK JOBS when non-blank, and by GET JOB when Show is "info".
		/// </summary>
		[Category("Query String Options"), Browsable(false),
		Description("Specifies the time zone in which to display when listing job information.")]
		public string TimeZone
		{
			get { return _timeZone; }
			set { _timeZone = value; }
		}
		
		/// <summary>
		/// Must be non-empty for GET BULK JOBS; it becomes the bulk query value.
		/// </summary>
		[Category("Query String Options"), Browsable(false),
		Description("Specifies the bulk response for all actions when listing job information.")]
		public string Bulk
		{
			get { return _bulk; }
			set { _bulk = value; }
		}
		
		/// <summary>
		/// Required for GET JOB; only "graph" and "info" add extra parameters to the URL.
		/// </summary>
		[Category("Query String Options"), Browsable(false),
		Description("Indicates to show job definition, log or graph informaiton when listing job information."),
		TypeConverter(typeof(ShowPropertyConverter))]
		public string Show
		{
			get { return _show; }
			set { _show = value; }
		}
		
		/// <summary>
		/// Sent as show-kill only when Show is exactly "graph".
		/// </summary>
		[Category("Query String Options"), Browsable(false),
		Description("Indicates whether or not to show kill node in the graph when Show is set to graph.")]
		public bool ShowKillFlag
		{
			get { return _showKillFlag; }
			set { _showKillFlag = value; }
		}
		
		/// <summary>
		/// Execute reads the backing field _startJobFlag when building the SUBMIT JOB URL.
		/// </summary>
		[Category("Query String Options"), Browsable(false),
		Description("Indicates whether or not to show kill node in the graph when Show is set to graph.")]
		public bool StartJobFlag
		{
			get { return _startJobFlag; }
			set { _startJobFlag = value; }
		}
		
		public string Version
		{
			get
			{
				// Get this assemblys version
				FileVersionInfo fv = FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
				// FileVersion can be null when the assembly file carries no version resource.
				return fv.FileVersion;
			}
		}
		
		#endregion
		
		#region Task event handlers
		/// <summary>
		/// The base class is initialised first, and then the license is checked.
		/// </summary>
		public override void InitializeTask(Connections connections, VariableDispenser variableDispenser,
			IDTSInfoEvents componentEvents, IDTSLogging log, EventInfos eventInfos,
			LogEntryInfos logEntryInfos, ObjectReferenceTracker refTracker)
		{
			base.InitializeTask(connections, variableDispenser, componentEvents, log, eventInfos,
				logEntryInfos, refTracker);
				
			// LicenseManager.Validate throws if the license provider rejects this type, so the
			// task cannot initialize without a valid license.
			license = LicenseManager.Validate(typeof(OozieWebAPITask), this);
		}

		/// <summary>
		/// Validate that the task has been configured correctly.
		/// </summary>
		/// <param name="connections">Connections</param>
		/// <param name="variableDispenser">Variable dispenser</param>
		/// <param name="componentEvents">Component events</param>
		/// <param name="log">Log</param>
		/// <returns>DTSExecResult.Success if correct; DTSExecResult.Failure otherwise</returns>
		public override DTSExecResult Validate(Connections connections, VariableDispenser variableDispenser, 
			IDTSComponentEvents componentEvents, IDTSLogging log)
		{
			// Any exception thrown during validation is reported as an error and turned into
			// Failure rather than propagating.
			try
			{
				// ValidationProperties fires its own error events, so a false result needs no
				// further message here.
				if (!ValidationProperties(connections, variableDispenser, componentEvents, log))
					return DTSExecResult.Failure;
				
				return DTSExecResult.Success;

			} catch (Exception ex)
			{
				componentEvents.FireError(0, "OozieWebAPITask", ex.Message, "", 0);

				return DTSExecResult.Failure;
			}		
		}

		/// <summary>
		/// Execute the task
		/// </summary>
		/// <param name="cons">Connections</param>
		/// <param name="vars">Variable dispenser</param>
		/// <param name="componentEvents">Component events</param>
		/// <param name="log">Task log</param>
		/// <param name="txn">txn</param>
		/// <returns></returns>
		public override DTSExecResult Execute(Connections cons, VariableDispenser vars, 
			IDTSComponentEvents componentEvents, IDTSLogging log, object txn)
		{
			// Every case of the first switch either assigns url or returns, so url is definitely
			// assigned before the second switch uses it.
			Uri url;
				
			try
			{
				// Validation process fail
				if (!ValidationProperties(cons, vars, componentEvents, log))
				{
					// Execute repeats validation because the runtime can execute without a
					// successful earlier Validate call.
					return DTSExecResult.Failure;
				}
				
				// Determin source	
				if (IsSourcePathVariable)
				{
					// If the variable is not found, FindVariable returns null and the path becomes
					// "". The file operation then throws, and the error is reported by the catch
					// below.
					_sourceVariableSource = FindVariable(vars, sourceVariable, componentEvents);
					// The same variable is passed twice, matching the two-argument signature of
					// GetFilePathSource.
					_sourcePathSource = GetFilePathSource(_sourceVariableSource, _sourceVariableSource);
				}
				else
					_sourcePathSource = sourcePath;
				
				// Determine destination
				if (IsDestinationPathVariable)
				{
					_destinationVariableSource = FindVariable(vars, destinationVariable, componentEvents);
					_destinationPathSource = GetFilePathSource(_destinationVariableSource, 
						_destinationVariableSource);
				}
				else
					_destinationPathSource = destinationPath;
				
				// Determine the job name
				if (IsJobNameVariable)
				{
					// With IsJobNameVariable false, the literal JobName is used even when
					// JobNameVariable is filled.
					_jobNameVariableSource = FindVariable(vars, jobNameVariable, componentEvents);
					// The job name is read from a variable through the same string-only path
					// lookup used for file paths.
					_jobNameSource = GetFilePathSource(_jobNameVariableSource, _jobNameVariableSource);
				}
				else
					_jobNameSource = jobName;
		
				// Each case combines host, port and the pathPrefix set by the Operation setter.
				// Job paths end in "/job/", so the job id is appended directly after the slash.
				// Values are inserted without URL encoding.
				switch (operation)
				{
					case "GET STATUS":
						url = new Uri(String.Format("http://{0}:{1}{2}" , host, port, pathPrefix));
						break;
					case "SET STATUS":
						// With SystemMode "SAFEMODE", the URL ends
						// "/oozie/v1/admin/status?systemmode=SAFEMODE".
						url = new Uri(String.Format("http://{0}:{1}{2}?systemmode={3}" , 
							host, port, pathPrefix, SystemMode));
						break;
					case "GET VERSIONS":
						url = new Uri(String.Format("http://{0}:{1}{2}" , host, port, pathPrefix));
						break;
					case "GET OS-ENV":
						url = new Uri(String.Format("http://{0}:{1}{2}" , host, port, pathPrefix));
						break;
					case "GET JAVA-SYS-PROPERTIES":
						url = new Uri(String.Format("http://{0}:{1}{2}" , host, port, pathPrefix));
						break;
					case "GET CONFIGURATION":
						url = new Uri(String.Format("http://{0}:{1}{2}" , host, port, pathPrefix));
						break;
					case "GET INSTRUMENTATION":
						url = new Uri(String.Format("http://{0}:{1}{2}" , host, port, pathPrefix));
						break;
					case "GET BUILD-VERSION":
						url = new Uri(String.Format("http://{0}:{1}{2}" , host, port, pathPrefix));
						break;
					case "GET AVAILABLE-TIMEZONES":
						url = new Uri(String.Format("http://{0}:{1}{2}" , host, port, pathPrefix));
						break;
					case "GET QUEUE-DUMP":
						url = new Uri(String.Format("http://{0}:{1}{2}" , host, port, pathPrefix));
						break;
					// Example: filter "status=RUNNING", offset 0, length 50 and timezone "GMT"
					// format to "?filter=status=RUNNING&offset=0&len=50&timezone=GMT". The Replace
					// calls then drop "&offset=0", leaving
					// "?filter=status=RUNNING&len=50&timezone=GMT". The trimmed time zone is
					// joined into the format string, so the TimeZone argument has no placeholder.
					case "GET JOBS":
						// An empty filter sends no query at all, so Offset, Length and TimeZone
						// are ignored unless a filter is set.
						if (_filter.Trim() == "")
							url = new Uri(String.Format("http://{0}:{1}{2}" , host, port, pathPrefix));
						else
							url = new Uri(String.Format("http://{0}:{1}{2}?filter={3}&offset={4}&len={5}" + 
								(_timeZone.Trim().Length > 0 ? "&timezone=" + _timeZone.Trim() : ""),
								host, port, pathPrefix, Filter, Offset.ToString(), Length.ToString(), TimeZone).Replace(
									"&len=0", "").Replace("&offset=0", ""));
						break;
					// Example: bulk "B", offset 1, length 0 and an empty time zone give
					// "?bulk=B&offset=1&len=0", and the Replace turns it into "?bulk=B&offset=1".
					case "GET BULK JOBS":
						// Same trimming as GET JOBS. Because bulk comes first, "?bulk=..." always
						// stays even when offset and len are dropped.
						url = new Uri(String.Format("http://{0}:{1}{2}?bulk={3}&offset={4}&len={5}" + 
							(_timeZone.Trim().Length > 0 ? "&timezone=" + _timeZone.Trim() : ""),
							host, port, pathPrefix, Bulk, Offset.ToString(), Length.ToString(), TimeZone).Replace(
								"&len=0", "").Replace("&offset=0", ""));
						break;
					// Example: job id "J", Show "graph" and ShowKillFlag false give
					// ".../oozie/v1/job/J?show=graph&show-kill=False".
					case "GET JOB":
						// Show must equal "graph" or "info" exactly. Any other value, such as
						// "definition" or "log", sends only show=. ShowKillFlag.ToString() sends
						// "True" or "False" with capital letters.
						if (Show == "graph")
							url = new Uri(String.Format("http://{0}:{1}{2}{3}?show={4}&show-kill={5}" , 
								host, port, pathPrefix, _jobNameSource, Show, ShowKillFlag.ToString()));
						else if (Show == "info")
							url = new Uri(String.Format("http://{0}:{1}{2}{3}?show={4}&timezone={5}" , 
								host, port, pathPrefix, _jobNameSource, Show, TimeZone));
						else
							url = new Uri(String.Format("http://{0}:{1}{2}{3}?show={4}" , 
								host, port, pathPrefix, _jobNameSource, Show));
						break;
					// Example: job id "J" and Value "V" give
					// ".../oozie/v1/job/J?action=change&value=V".
					case "SET COORDINATOR JOB":
						url = new Uri(String.Format("http://{0}:{1}{2}{3}?action={4}&value={5}" , 
						host, port, pathPrefix, _jobNameSource, Action, Value));
						break;
					// These seven operations share one template and differ only in the _action
					// word their Operation setter stored.
					case "START JOB":
						url = new Uri(String.Format("http://{0}:{1}{2}{3}?action={4}" , 
						host, port, pathPrefix, _jobNameSource, _action));
						break;
					case "SUSPEND JOB":
						url = new Uri(String.Format("http://{0}:{1}{2}{3}?action={4}" , 
						host, port, pathPrefix, _jobNameSource, _action));
						break;
					case "RESUME JOB":
						url = new Uri(String.Format("http://{0}:{1}{2}{3}?action={4}" , 
						host, port, pathPrefix, _jobNameSource, _action));
						break;
					case "DRYRUN JOB":
						url = new Uri(String.Format("http://{0}:{1}{2}{3}?action={4}" , 
						host, port, pathPrefix, _jobNameSource, _action));
						break;
					case "CHANGE JOB":
						url = new Uri(String.Format("http://{0}:{1}{2}{3}?action={4}" , 
						host, port, pathPrefix, _jobNameSource, _action));
						break;
					case "RE-RUN JOB":
						url = new Uri(String.Format("http://{0}:{1}{2}{3}?action={4}" , 
						host, port, pathPrefix, _jobNameSource, _action));
						break;
					case "KILL JOB":
						url = new Uri(String.Format("http://{0}:{1}{2}{3}?action={4}" , 
						host, port, pathPrefix, _jobNameSource, _action));
						break;
					// Example:
					// ".../job/J?action=coord-rerun&type=T&scope=S&refresh=False&nocleanup=True",
					// with T and S taken from Type and Scope.
					case "RE-RUN COORDINATOR JOB":
						url = new Uri(String.Format("http://{0}:{1}{2}{3}?action={4}&type={5}" + 
							"&scope={6}&refresh={7}&nocleanup={8}" , 
						host, port, pathPrefix, _jobNameSource, _action,
						Type, Scope, RefreshFlag.ToString(), NoCleanupFlag.ToString()));
						break;
					// The bundle rerun sends Scope as coord-scope and leaves out Type.
					case "RE-RUN BUNDLE JOB":
						url = new Uri(String.Format("http://{0}:{1}{2}{3}?action={4}&coord-scope={5}" +
							"&refresh={6}&nocleanup={7}" , 
						host, port, pathPrefix, _jobNameSource, _action, 
						Scope, RefreshFlag.ToString(), NoCleanupFlag.ToString()));
						break;
					// Example: JobType "pig" with StartJobFlag set gives
					// "/oozie/v1/jobs?jobtype=pig&action=start", and "standard " with the flag
					// clear gives "/oozie/v1/jobs".
					case "SUBMIT JOB":
						// "standard " has a trailing space to match the entry in
						// JobTypePropertyConverter; trimming either side breaks the match. For
						// that type no jobtype is sent, and "?action=start" is added only when
						// StartJobFlag is set.
						if (_jobType == "standard ")
							url = new Uri(String.Format("http://{0}:{1}{2}" + (_startJobFlag  ? "?action=start" : "") , 
								host, port, pathPrefix));
						else
							url = new Uri(String.Format("http://{0}:{1}{2}?" +
								(JobType.Trim().Length > 0 ? "jobtype=" + JobType : "") +
								(_startJobFlag  ? "&action=start" : "") , 
								host, port, pathPrefix));
						break;
					// ValidationProperties already returns false for unknown operations, so this
					// is reached only if the operation lists of the two methods differ.
					default:
						return DTSExecResult.Failure;
				}
				
				// Operations are routed to one of four senders. CHANGE JOB and RE-RUN JOB upload
				// the source file through SubmitJob, while START, SUSPEND, RESUME, DRYRUN and KILL
				// send an empty request through ExecuteJob.
				switch (operation)
				{
					// These actions send a PUT with no body, and ExecuteJob saves the reply.
					case "START JOB":
					case "SUSPEND JOB":
					case "RESUME JOB":
					case "DRYRUN JOB":
					case "KILL JOB":
						// A false result from ExecuteJob breaks out of the switch and ends at the
						// final Failure return.
						if (ExecuteJob(componentEvents, log, url))
							return DTSExecResult.Success;
						// Falls out of the switch to the Failure return after it.
						break;
					// These three upload the source file as the request body: POST for SUBMIT JOB,
					// PUT for the other two.
					case "SUBMIT JOB":
					case "CHANGE JOB":
					case "RE-RUN JOB":
						if (SubmitJob(componentEvents, log, url))
							return DTSExecResult.Success;
						else
							return DTSExecResult.Failure;
					// These send a PUT with no body through BasicWebRequest, which uses its own
					// timeout and credentials.
					case "SET STATUS":
					case "SET COORDINATOR JOB":
					case "RE-RUN COORDINATOR JOB":
					case "RE-RUN BUNDLE JOB":
						if (BasicWebRequest(componentEvents, log, url))
							return DTSExecResult.Success;
						else
							return DTSExecResult.Failure;
					// All GET operations save the raw response straight to the destination file.
					case "GET STATUS":
					case "GET VERSIONS":
					case "GET OS-ENV":
					case "GET JAVA-SYS-PROPERTIES":
					case "GET CONFIGURATION":
					case "GET INSTRUMENTATION":
					case "GET BUILD-VERSION":
					case "GET AVAILABLE-TIMEZONES":
					case "GET QUEUE-DUMP":
					case "GET JOBS":
					case "GET BULK JOBS":
					case "GET JOB":
						if (DownloadFile(componentEvents, log, url))
							return DTSExecResult.Success;
						else
							return DTSExecResult.Failure;
					// Kept for completeness; unknown operations already fail validation.
					default:
						return DTSExecResult.Failure;
				} 
				
				// Reached only when ExecuteJob returns false.
				return DTSExecResult.Failure;

			} catch (Exception ex)
			{
				componentEvents.FireError(0, "OozieWebAPITask", ex.Message, "", 0);

				return DTSExecResult.Failure;
			}		
		}
		
		#endregion

		#region Task utility methods
		
		/// <summary>
		/// Validate task properties
		/// </summary>
		/// <param name="connections">Connections</param>
		/// <param name="variableDispenser">Variable dispenser</param>
		/// <param name="componentEvents">Component events</param>
		/// <param name="log">Task log</param>
		/// <returns>true if properties are valid; false otherwise</returns>
		private bool ValidationProperties(Connections connections, VariableDispenser variableDispenser,
			IDTSComponentEvents componentEvents, IDTSLogging log)
		{
			// Common settings are checked first and per-operation settings after, and the first
			// failure fires one error and returns false.
			try
			{
				// Only the exact empty string is rejected; a host of spaces passes and fails later
				// when the Uri is built.
				if (host == "")
				{
					componentEvents.FireError(0, "OozieWebAPITask", "The Host property must be configured.", "", 0);
					return false;
				}
				
				// Only zero is rejected; negative or out-of-range ports pass here and fail when
				// the Uri is built.
				if (port == 0)
				{
					componentEvents.FireError(0, "OozieWebAPITask", "The Port property must be configured.", "", 0);
					return false;
				}
				
				if (operation == "")
				{
					componentEvents.FireError(0, "OozieWebAPITask", "The Operation property must be configured.", "", 0);
					return false;
				}
				
				// The setter never leaves crudMethod empty, but LoadFromXML can restore an empty
				// value, which this check catches.
				if (crudMethod == "")
				{
					componentEvents.FireError(0, "OozieWebAPITask", "The CRUDMethod property must be configured.", "", 0);
					return false;
				}
				
				// A destination is required for every operation, because every sender writes its
				// response to that file.
				if (isDestinationPathVariable)
				{
					// Only the selected form of the destination is checked; the variable's
					// existence is not checked until Execute.
					if (destinationVariable == "")
					{
						componentEvents.FireError(0, "OozieWebAPITask", 
							"The DestinationVariable property must be configured.", "", 0);
						return false;
					}
				}
				else
				{
					if (destinationPath == "")
					{
						componentEvents.FireError(0, "OozieWebAPITask", 
							"The DestinationPath property must be configured.", "", 0);
						return false;
					}
				}
				
				// Each case checks only the settings its URL or sender needs, and operations with
				// nothing extra simply break.
				switch (operation)
				{
					case "GET STATUS":
						break;
					case "SET STATUS":
						if (_systemMode.Trim() == "")
						{
							componentEvents.FireError(0, "OozieWebAPITask", 
								"The SystremMode property must be configured.", "", 0);
							return false;
						}
						break;
					case "GET VERSIONS":
						break;
					case "GET OS-ENV":
						break;
					case "GET JAVA-SYS-PROPERTIES":
						break;
					case "GET CONFIGURATION":
						break;
					case "GET INSTRUMENTATION":
						break;
					case "GET BUILD-VERSION":
						break;
					case "GET AVAILABLE-TIMEZONES":
						break;
					case "GET QUEUE-DUMP":
						break;
					// The filter is optional, since an empty filter sends no query.
					case "GET JOBS":
						break;
					case "GET BULK JOBS":
						if (Bulk == "")
						{
							componentEvents.FireError(0, "OozieWebAPITask", 
								"The Bulk property must be configured.", "", 0);
							return false;
						}
						break;
					// GET JOB needs a job id and a non-blank Show value.
					case "GET JOB":
						if (isJobNameVariable)
						{
							if (jobNameVariable == "")
							{
								componentEvents.FireError(0, "OozieWebAPITask", 
									"The JobNameVariable property must be configured.", "", 0);
								return false;
							}
						}
						else
						{
							if (jobName == "")
							{
								componentEvents.FireError(0, "OozieWebAPITask", 
									"The JobName property must be configured.", "", 0);
								return false;
							}
						}
						
						if (_show.Trim() == "")
						{
							componentEvents.FireError(0, "OozieWebAPITask", 
								"The Show property must be configured.", "", 0);
							return false;
						}
						break;
					// Action is always "change" after the setter, so this check matters mainly for
					// values loaded from XML.
					case "SET COORDINATOR JOB":
						if (isJobNameVariable)
						{
							if (jobNameVariable == "")
							{
								componentEvents.FireError(0, "OozieWebAPITask", 
									"The JobNameVariable property must be configured.", "", 0);
								return false;
							}
						}
						else
						{
							if (jobName == "")
							{
								componentEvents.FireError(0, "OozieWebAPITask", 
									"The JobName property must be configured.", "", 0);
								return false;
							}
						}
						if (_action.Trim() == "")
						{
							componentEvents.FireError(0, "OozieWebAPITask", 
								"The Action property is not configured properly.", "", 0);
							return false;
						}
						if (_value.Trim() == "")
						{
							componentEvents.FireError(0, "OozieWebAPITask", 
								"The Value property is not configured properly.", "", 0);
							return false;
						}
						break;
					// The action must be non-blank, because it becomes the action query value.
					case "START JOB":
					case "SUSPEND JOB":
					case "RESUME JOB":
					case "DRYRUN JOB":
					case "KILL JOB":
						if (isJobNameVariable)
						{
							if (jobNameVariable == "")
							{
								componentEvents.FireError(0, "OozieWebAPITask", 
									"The JobNameVariable property must be configured.", "", 0);
								return false;
							}
						}
						else
						{
							if (jobName == "")
							{
								componentEvents.FireError(0, "OozieWebAPITask", 
									"The JobName property must be configured.", "", 0);
								return false;
							}
						}
						
						if (_action.Trim() == "")
						{
							componentEvents.FireError(0, "OozieWebAPITask", 
								"The Action property is not configured properly.", "", 0);
							return false;
						}						
						break;
					// CHANGE JOB and RE-RUN JOB check the job name and the source file; the Action
					// comes from the Operation setter.
					case "CHANGE JOB":
					// Action is not checked here because SubmitJob sends the setter's value
					// without a separate check.
					case "RE-RUN JOB":
						if (isJobNameVariable)
						{
							if (jobNameVariable == "")
							{
								componentEvents.FireError(0, "OozieWebAPITask", 
									"The JobNameVariable property must be configured.", "", 0);
								return false;
							}
						}
						else
						{
							if (jobName == "")
							{
								componentEvents.FireError(0, "OozieWebAPITask", 
									"The JobName property must be configured.", "", 0);
								return false;
							}
						}
						if (isSourcePathVariable)
						{
							if (SourceVariable == "")
							{
								componentEvents.FireError(0, "OozieWebAPITask", 
									"The SourceVariable property must be configured.", "", 0);
								return false;
							}
						}
						else
						{
							if (sourcePath == "")
							{
								componentEvents.FireError(0, "OozieWebAPITask", 
									"The SourcePath property must be configured.", "", 0);
								return false;
							}
						}
						break;
					// Type and Scope are not checked, so blank values are sent as empty
					// parameters.
					case "RE-RUN COORDINATOR JOB":
					case "RE-RUN BUNDLE JOB":
						if (isJobNameVariable)
						{
							if (jobNameVariable == "")
							{
								componentEvents.FireError(0, "OozieWebAPITask", 
									"The JobNameVariable property must be configured.", "", 0);
								return false;
							}
						}
						else
						{
							if (jobName == "")
							{
								componentEvents.FireError(0, "OozieWebAPITask", 
									"The JobName property must be configured.", "", 0);
								return false;
							}
						}
						if (_action.Trim() == "")
						{
							componentEvents.FireError(0, "OozieWebAPITask", 
								"The Action property is not configured properly.", "", 0);
							return false;
						}
						break;
					// JobType is checked after trimming here, but Execute compares it untrimmed
					// against "standard ".
					case "SUBMIT JOB":
						// SUBMIT JOB needs no job name, because the URL targets the jobs
						// collection.
						if (isSourcePathVariable)
						{
							if (SourceVariable == "")
							{
								componentEvents.FireError(0, "OozieWebAPITask", 
									"The SourceVariable property must be configured.", "", 0);
								return false;
							}
						}
						else
						{
							if (sourcePath == "")
							{
								componentEvents.FireError(0, "OozieWebAPITask", 
									"The SourcePath property must be configured.", "", 0);
								return false;
							}
						}
						
						if (_jobType.Trim() == "")
						{
							componentEvents.FireError(0, "OozieWebAPITask", 
								"The JobType property is not configured properly.", "", 0);
							return false;
						}						
						break;
					// An unknown operation fails without firing an error event, so the designer
					// shows no message for it.
					default:
						return false;
				}
				
				// Reaching this point means every check for the common settings and for the chosen
				// operation passed.
				return true;
			} catch (Exception ex)
			{
				componentEvents.FireError(0, "OozieWebAPITask", ex.Message, "", 0);
				return false;
			}
		}
		
		#endregion
		
		#region Task XML persistence operations
		// LoadFromXML - loads a the task info from XML
		void IDTSComponentPersist.LoadFromXML(XmlElement node, IDTSInfoEvents infoEvents)
		{
			// The message always names "HadoopTask", whatever element name was actually found.
			if (node.Name != "OozieWebAPITask")
				throw new Exception(String.Format("Unexpected task element when loading task - {0}.", "HadoopTask"));

			// Every attribute is required. A missing one makes GetNamedItem return null and throws
			// NullReferenceException. The fields are assigned directly, bypassing the Operation
			// setter, so pathPrefix, crudMethod and _action come back exactly as they were saved.
			host = node.Attributes.GetNamedItem("Host").Value;
			// Convert.ToInt32 throws FormatException for non-numeric text, which aborts the load.
			port = Convert.ToInt32(node.Attributes.GetNamedItem("Port").Value);
			pathPrefix = node.Attributes.GetNamedItem("PathPrefix").Value;
			operation = node.Attributes.GetNamedItem("Operation").Value;
			crudMethod = node.Attributes.GetNamedItem("CRUDMethod").Value;
			sourcePath = node.Attributes.GetNamedItem("SourcePath").Value;
			sourceVariable = node.Attributes.GetNamedItem("SourceVariable").Value;
			// Convert.ToBoolean accepts "True" and "False" in any letter case, which matches what
			// bool.ToString writes in SaveToXML.
			isSourcePathVariable = Convert.ToBoolean(node.Attributes.GetNamedItem("IsSourcePathVariable").Value);
			destinationPath = node.Attributes.GetNamedItem("DestinationPath").Value;
			destinationVariable = node.Attributes.GetNamedItem("DestinationVariable").Value;
			isDestinationPathVariable = Convert.ToBoolean(node.Attributes.GetNamedItem("IsDestinationPathVariable").Value);
			jobName = node.Attributes.GetNamedItem("JobName").Value;
			jobNameVariable = node.Attributes.GetNamedItem("JobNameVariable").Value;
			isJobNameVariable = Convert.ToBoolean(node.Attributes.GetNamedItem("IsJobNameVariable").Value);
			_systemMode = node.Attributes.GetNamedItem("SystemMode").Value;
			// Restoring _action directly keeps the action saved with the operation, even though
			// the Operation setter is not run.
			_action = node.Attributes.GetNamedItem("Action").Value;
			_jobType = node.Attributes.GetNamedItem("JobType").Value;
			_refreshFlag = Convert.ToBoolean(node.Attributes.GetNamedItem("RefreshFlag").Value);
			_nocleanupFlag = Convert.ToBoolean(node.Attributes.GetNamedItem("NoCleanupFlag").Value);
			_type = node.Attributes.GetNamedItem("Type").Value;
			_scope = node.Attributes.GetNamedItem("Scope").Value;
			_value = node.Attributes.GetNamedItem("Value").Value;
			_filter = node.Attributes.GetNamedItem("Filter").Value;
			_offset = Convert.ToInt32(node.Attributes.GetNamedItem("Offset").Value);
			_length = Convert.ToInt32(node.Attributes.GetNamedItem("Length").Value);
			_timeZone = node.Attributes.GetNamedItem("TimeZone").Value;
			_bulk = node.Attributes.GetNamedItem("Bulk").Value;
			_show = node.Attributes.GetNamedItem("Show").Value;
			_showKillFlag = Convert.ToBoolean(node.Attributes.GetNamedItem("ShowKillFlag").Value);
			_startJobFlag = Convert.ToBoolean(node.Attributes.GetNamedItem("StartJobFlag").Value);
		}

		// SaveToXML - saves the task info to XML
		void IDTSComponentPersist.SaveToXML(XmlDocument doc, IDTSInfoEvents infoEvents)
		{
			// The attribute names written here must match the names read in LoadFromXML.
			XmlNode taskElement = doc.CreateElement(string.Empty, "OozieWebAPITask", string.Empty);

			// A single attribute variable is reused; each CreateAttribute call makes a new node
			// before it is appended.
			XmlAttribute attribute;

			attribute = doc.CreateAttribute(string.Empty, "Host", string.Empty);
			// Calling ToString on a string returns the same string, so these calls only pass the
			// field through.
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
			
			attribute = doc.CreateAttribute(string.Empty, "SourcePath", string.Empty);
			attribute.Value = sourcePath.ToString();
			taskElement.Attributes.Append(attribute);
			
			attribute = doc.CreateAttribute(string.Empty, "SourceVariable", string.Empty);
			attribute.Value = sourceVariable.ToString();
			taskElement.Attributes.Append(attribute);
			
			attribute = doc.CreateAttribute(string.Empty, "IsSourcePathVariable", string.Empty);
			// bool.ToString writes "True" or "False", the form LoadFromXML reads back.
			attribute.Value = isSourcePathVariable.ToString();
			taskElement.Attributes.Append(attribute);
			
			attribute = doc.CreateAttribute(string.Empty, "DestinationPath", string.Empty);
			attribute.Value = destinationPath.ToString();
			taskElement.Attributes.Append(attribute);
			
			attribute = doc.CreateAttribute(string.Empty, "DestinationVariable", string.Empty);
			attribute.Value = destinationVariable.ToString();
			taskElement.Attributes.Append(attribute);
			
			attribute = doc.CreateAttribute(string.Empty, "IsDestinationPathVariable", string.Empty);
			attribute.Value = isDestinationPathVariable.ToString();
			taskElement.Attributes.Append(attribute);
			
			attribute = doc.CreateAttribute(string.Empty, "JobName", string.Empty);
			attribute.Value = jobName.ToString();
			taskElement.Attributes.Append(attribute);
			
			attribute = doc.CreateAttribute(string.Empty, "JobNameVariable", string.Empty);
			attribute.Value = jobNameVariable.ToString();
			taskElement.Attributes.Append(attribute);
			
			attribute = doc.CreateAttribute(string.Empty, "IsJobNameVariable", string.Empty);
			attribute.Value = isJobNameVariable.ToString();
			taskElement.Attributes.Append(attribute);
			
			attribute = doc.CreateAttribute(string.Empty, "SystemMode", string.Empty);
			attribute.Value = _systemMode.ToString();
			taskElement.Attributes.Append(attribute);
			
			attribute = doc.CreateAttribute(string.Empty, "Action", string.Empty);
			attribute.Value = _action.ToString();
			taskElement.Attributes.Append(attribute);
			
			attribute = doc.CreateAttribute(string.Empty, "JobType", string.Empty);
			attribute.Value = _jobType.ToString();
			taskElement.Attributes.Append(attribute);
			
			attribute = doc.CreateAttribute(string.Empty, "RefreshFlag", string.Empty);
			attribute.Value = _refreshFlag.ToString();
			taskElement.Attributes.Append(attribute);
			
			attribute = doc.CreateAttribute(string.Empty, "NoCleanupFlag", string.Empty);
			attribute.Value = _nocleanupFlag.ToString();
			taskElement.Attributes.Append(attribute);
			
			attribute = doc.CreateAttribute(string.Empty, "Type", string.Empty);
			attribute.Value = _type.ToString();
			taskElement.Attributes.Append(attribute);
			
			attribute = doc.CreateAttribute(string.Empty, "Scope", string.Empty);
			attribute.Value = _scope.ToString();
			taskElement.Attributes.Append(attribute);
			
			attribute = doc.CreateAttribute(string.Empty, "Value", string.Empty);
			attribute.Value = _value.ToString();
			taskElement.Attributes.Append(attribute);
			
			attribute = doc.CreateAttribute(string.Empty, "Filter", string.Empty);
			attribute.Value = _filter.ToString();
			taskElement.Attributes.Append(attribute);
			
			attribute = doc.CreateAttribute(string.Empty, "Offset", string.Empty);
			// Integers are written with ToString and read back with Convert.ToInt32.
			attribute.Value = _offset.ToString();
			taskElement.Attributes.Append(attribute);
			
			attribute = doc.CreateAttribute(string.Empty, "Length", string.Empty);
			attribute.Value = _length.ToString();
			taskElement.Attributes.Append(attribute);
			
			attribute = doc.CreateAttribute(string.Empty, "TimeZone", string.Empty);
			attribute.Value = _timeZone.ToString();
			taskElement.Attributes.Append(attribute);
			
			attribute = doc.CreateAttribute(string.Empty, "Bulk", string.Empty);
			attribute.Value = _bulk.ToString();
			taskElement.Attributes.Append(attribute);
			
			attribute = doc.CreateAttribute(string.Empty, "Show", string.Empty);
			attribute.Value = _show.ToString();
			taskElement.Attributes.Append(attribute);
			
			attribute = doc.CreateAttribute(string.Empty, "ShowKillFlag", string.Empty);
			attribute.Value = _showKillFlag.ToString();
			taskElement.Attributes.Append(attribute);
			
			attribute = doc.CreateAttribute(string.Empty, "StartJobFlag", string.Empty);
			attribute.Value = _startJobFlag.ToString();
			taskElement.Attributes.Append(attribute);

			// The element is appended as the root of the document passed in, so the document must
			// not already contain a root element.
			doc.AppendChild(taskElement);
		}
		#endregion

		#region Task utility methods
		
		/// <summary>
		/// Returns the variable whose QualifiedName exactly equals the given name, or null when the
		/// dispenser does not contain it. The lock is taken for read only and released before
		/// returning, so the returned Variable is used after its lock is gone.
		/// </summary>
		private Variable FindVariable(VariableDispenser variableDispenser, String variableQualifiedName,
			IDTSComponentEvents componentEvents)
		{
			// Stays null unless a variable with an exactly equal QualifiedName is found.
			Variable newVariable = null;

			if (variableDispenser.Contains(variableQualifiedName))
			{
				Microsoft.SqlServer.Dts.Runtime.Variables variables = null;
				// LockOneForRead fills the collection with the locked variable; the loop below
				// then re-checks the name.
				variableDispenser.LockOneForRead(variableQualifiedName, ref variables);

				if (variables != null)
				{
					// If more than one entry matched, the last one would win.
					foreach (Microsoft.SqlServer.Dts.Runtime.Variable variable in variables)
					{
						if (variable.QualifiedName == variableQualifiedName)
							newVariable = variable;
					}
				}

				// Unlock is reached only inside the Contains branch, after LockOneForRead has
				// filled the collection.
				variables.Unlock();
			}
			// A null result makes GetFilePathSource return "", which shows up later as a failed
			// file operation.
			return newVariable;
		}

		/// <summary>
		/// Both arguments are expected to be the same variable: the first is only null-checked and
		/// the second is read. The value is cast to String, so a variable of another type throws
		/// InvalidCastException, which Execute's catch reports as an error. A missing variable
		/// (null) yields "", not an error.
		/// </summary>
		private string GetFilePathSource(Variable selectedVariable, Variable variable)
		{
			// The default "" is returned when no variable was found.
			string result = "";
			if (selectedVariable != null)
			{
				result = (String)variable.Value;
			}
			return result;
		}
		
		/// <summary>
		/// Sends a body-less request with the method set by the Operation setter and saves the
		/// reply. The request is created before the try block, so an exception from
		/// WebRequest.Create reaches the catch in Execute instead.
		/// </summary>
		private bool ExecuteJob(IDTSComponentEvents componentEvents, IDTSLogging log, Uri url)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
			string result;
			bool rc = true;
			Stream dataStream;
			StreamReader reader;
			StreamWriter writer;

			try
			{
				// For the operations routed here the setter always assigned PUT.
				request.Method = crudMethod;
				request.ContentType = "application/xml;charset=UTF-8";
				request.AllowAutoRedirect = true;
				// With infinite timeouts an unresponsive server blocks the task indefinitely.
				request.MaximumAutomaticRedirections = 10000;
				// Combined with the infinite Timeout below, neither connecting nor reading ever
				// times out.
				request.ReadWriteTimeout = System.Threading.Timeout.Infinite;
				request.Timeout = System.Threading.Timeout.Infinite;
				
				using HttpWebResponse response = (HttpWebResponse)request.GetResponse();
				// GetResponse throws WebException for HTTP error statuses, so an error reply is
				// reported through the catch and no file is written.
				dataStream = response.GetResponseStream();
				reader = new StreamReader(dataStream, System.Text.Encoding.UTF8);
				// The body is decoded as UTF-8 into one string before it is checked.
				result = reader.ReadToEnd();
				
				// Only an exact body of {"boolean":false} counts as failure. Any other body,
				// including an empty one, is treated as success and still written to the
				// destination file.
				switch (result)
				{
					case "{\"boolean\":false}":
						rc = false;
						break;
					default:
						rc = true;
						break;
				}
				
				// The destination file is written before rc is returned, so even a "false"
				// response is saved.
				using (writer = new StreamWriter(_destinationPathSource))
				{
					// The destination file is created or overwritten with the decoded text.
					writer.Write(result);
				}
				response.Close();			
				return rc;
			} catch (WebException ex)
			{
				componentEvents.FireError(0, "OozieWebAPITask", ex.Message, "", 0);
				return false;
			}  catch (Exception ex)
			{
				componentEvents.FireError(0, "OozieWebAPITask", ex.Message, "", 0);
				return false;
			}
		}

		/// <summary>
		/// Uploads the resolved source file as the request body and saves the reply. It is used for
		/// SUBMIT JOB with POST and for CHANGE JOB and RE-RUN JOB with PUT.
		/// </summary>
		private bool SubmitJob(IDTSComponentEvents componentEvents, IDTSLogging log, Uri url)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
			string result;
			bool rc = true;
			
			try
			{
				request.Method = crudMethod;
				request.ContentType = "application/xml;charset=UTF-8";
				request.AllowAutoRedirect = true;
				request.MaximumAutomaticRedirections = 10000;
				request.ReadWriteTimeout = System.Threading.Timeout.Infinite;
				request.Timeout = System.Threading.Timeout.Infinite;

				// The whole source file is read into memory. The (int) cast limits it to
				// int.MaxValue bytes, and ContentLength must equal the number of bytes written, or
				// the request fails.
				FileInfo file = new FileInfo(_sourcePathSource);
				long fileSize = file.Length;
				// HttpWebRequest needs ContentLength before GetRequestStream is called, so it is
				// set from the file size first.
				request.ContentLength = file.Length;
				using FileStream fstream = new FileStream(_sourcePathSource, FileMode.Open, FileAccess.Read);
				// A file that is missing or unreadable throws here or at FileInfo.Length, and the
				// general catch reports it and returns false.
				BinaryReader reader = new BinaryReader(fstream);
				// ReadBytes returns fewer bytes than asked only when the stream ends early, which
				// would leave the body shorter than ContentLength.
				byte[] data = reader.ReadBytes((int)fileSize);
				reader.Close();
				fstream.Close();
				fstream.Dispose();
				
				// The request body must be written before GetResponse; closing the writer closes
				// the request stream, which completes the upload.
				using Stream dataStream = request.GetRequestStream();
				// The BinaryWriter writes the whole byte array in one call.
				BinaryWriter writer = new BinaryWriter(dataStream);
				writer.Write(data);
				writer.Close();
				
				using HttpWebResponse response = (HttpWebResponse)request.GetResponse();
				// The reply is handled exactly as in ExecuteJob: UTF-8 text, a check for
				// {"boolean":false}, then a write to the destination file.
				Stream responseStream = response.GetResponseStream();
				StreamReader sreader = new StreamReader(responseStream, System.Text.Encoding.UTF8);
				result = sreader.ReadToEnd();

				switch (result)
				{
					case "{\"boolean\":false}":
						rc = false;
						break;
					default:
						rc = true;
						break;
				}
				
				using (StreamWriter swriter = new StreamWriter(_destinationPathSource))
				{
					// The reply is saved whether rc is true or false.
					swriter.Write(result);
				}
				response.Close();		
				return rc;
			} catch (WebException ex)
			{
				componentEvents.FireError(0, "OozieWebAPITask", ex.Message, "", 0);
				return false;
			}  catch (Exception ex)
			{
				componentEvents.FireError(0, "OozieWebAPITask", ex.Message, "", 0);
				return false;
			}
		}

		/// <summary>
		/// Saves the raw reply of a GET operation to the destination file and returns true once the
		/// download completes.
		/// </summary>
		private bool DownloadFile(IDTSComponentEvents componentEvents, IDTSLogging log, Uri url)
		{
			try
			{
				using (ExtendedWebClient client = new ExtendedWebClient())
				{
					// This sets the request's Content-Type header; the response is saved to the
					// destination path as raw bytes without any check of its body.
					client.Headers.Add("Content-Type", "application/octet-stream"); // binary
					// The file at the destination path is created or overwritten, and an HTTP
					// error status throws WebException.
					client.DownloadFile(url, _destinationPathSource);
				}
				// Unlike the other senders, the body is not checked for {"boolean":false}.
				return true;
			} catch (WebException ex)
			{
				componentEvents.FireError(0, "OozieWebAPITask", ex.Message, "", 0);
				return false;
			}  catch (Exception ex)
			{
				componentEvents.FireError(0, "OozieWebAPITask", ex.Message, "", 0);
				return false;
			}
		}

		/// <summary>
		/// Sends a body-less request for admin and coordinator or bundle changes, saves the reply,
		/// and reports false only for the exact {"boolean":false} body or an exception.
		/// </summary>
		private bool BasicWebRequest(IDTSComponentEvents componentEvents, IDTSLogging log, Uri url)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
			string result;
			bool rc = true;
			Stream dataStream;
			StreamReader reader;
			StreamWriter writer;
			
			try
			{
				// With KeepAlive false, the connection closes after this response instead of being
				// pooled.
				request.KeepAlive = false;
				// Unlike the other senders, this one uses a 300000 ms (5 minute) timeout, sends
				// the process's default credentials, and sends no body.
				request.Timeout = 300000;
				// Every operation routed here has PUT from the Operation setter.
				request.Method = crudMethod;
				// Allows at most 4 redirects, far fewer than the 10000 the other senders permit.
				request.MaximumAutomaticRedirections = 4;
				// MaximumResponseHeadersLength is measured in kilobytes, so this allows 4 KB of
				// response headers.
				request.MaximumResponseHeadersLength = 4;
				// Sends the credentials of the account running the package to any server that
				// requests authentication.
				request.Credentials = CredentialCache.DefaultCredentials;

				using HttpWebResponse response = (HttpWebResponse)request.GetResponse();
				// As in the other senders, an HTTP error status throws before this line, so only
				// successful replies are read.
				dataStream = response.GetResponseStream();
				reader = new StreamReader(dataStream, System.Text.Encoding.UTF8);
				result = reader.ReadToEnd();
				
				switch (result)
				{
					case "{\"boolean\":false}":
						rc = false;
						break;
					default:
						rc = true;
						break;
				}
				
				using (writer = new StreamWriter(_destinationPathSource))
				{
					// The destination file holds the reply whatever rc is.
					writer.Write(result);
				}
				response.Close();	
				// The reader is closed after the response it reads from.
				reader.Close();
				return rc;
			} catch (WebException ex)
			{
				componentEvents.FireError(0, "OozieWebAPITask", ex.Message, "", 0);
				return false;
			}  catch (Exception ex)
			{
				componentEvents.FireError(0, "OozieWebAPITask", ex.Message, "", 0);
				return false;
			}
		}
		
		#endregion

		#region Class dispose method
		/// <summary>
		/// Set by InitializeTask from LicenseManager.Validate and released by Dispose.
		/// </summary>
		License license;
		/// <summary>
		/// This does not override any base method and is not called in this file. It releases the
		/// license obtained in InitializeTask.
		/// </summary>
		protected void Dispose(bool disposing)
		{
			// Only the disposing path releases the license; with false nothing is done.
			if (disposing)
			{
				if (license != null)
				{
					// Release the license
					license.Dispose();
					// Clearing the field after Dispose keeps a second call from disposing the same
					// license again.
					license = null;
				}
			}
		}
		#endregion
		
		#region Property type converters
		/// <summary>
		/// Setting exclusive to true makes the designer accept only the listed operation names,
		/// which match the cases of the Operation setter.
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
			/// The order here sets the order shown in the designer list.
			/// </summary>
			public override TypeConverter.StandardValuesCollection GetStandardValues(
				ITypeDescriptorContext context)
			{
				// Every operation that the task performs is offered in the designer list.
				return new TypeConverter.StandardValuesCollection(new string[] {
					"GET STATUS", "SET STATUS", "GET VERSIONS", "GET OS-ENV", "GET JAVA-SYS-PROPERTIES", "GET CONFIGURATION",
					"GET INSTRUMENTATION", "GET BUILD-VERSION", "GET AVAILABLE-TIMEZONES", "GET QUEUE-DUMP", "GET JOBS", "GET BULK JOBS",
					"GET JOB", "SET COORDINATOR JOB", "START JOB", "SUSPEND JOB", "RESUME JOB", "DRYRUN JOB", "CHANGE JOB", "RE-RUN JOB",
					"KILL JOB", "RE-RUN COORDINATOR JOB", "RE-RUN BUNDLE JOB", "SUBMIT JOB"
				});
			}
		}
		
		/// <summary>
		/// Supplies variable names for the three variable properties from a shared static list.
		/// </summary>
		protected internal class VariablesPropertyConverter : StringConverter
		{
			/// <summary>
			/// This list is static and shared by every task instance and every property that uses
			/// this converter. It is sorted in place each time the values are requested.
			/// </summary>
			public static List<string> values = new List<string>();

			/// <summary>
			/// Supported and exclusive together limit the property to entries already in the list.
			/// </summary>
			public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
			{
				return true;
			}
			
			public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
			{
				return true;
			}
			
			public override TypeConverter.StandardValuesCollection GetStandardValues(
				ITypeDescriptorContext context)
			{
				// The list is sorted in place, so every reader of the shared list sees the sorted
				// order afterwards.
				values.Sort();
				return new TypeConverter.StandardValuesCollection(values);
			}
		}
		
		/// <summary>
		/// These modes become the systemmode query value for SET STATUS.
		/// </summary>
		internal class StatusPropertyConverter : StringConverter
		{
			public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
			{
				return true;
			}
			
			public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
			{
				return true;
			}
			
			public override TypeConverter.StandardValuesCollection GetStandardValues(
				ITypeDescriptorContext context)
			{
				return new TypeConverter.StandardValuesCollection(new string[] {
					"NORMAL",
					"NOWEBSERVICE",
					"SAFEMODE"
				});
			}
		}
		
		/// <summary>
		/// These entries match the action words the Operation setter assigns, plus an empty one.
		/// </summary>
		internal class ActionPropertyConverter : StringConverter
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
			/// Picking a value from this list has no effect, because Action has no setter.
			/// </summary>
			public override TypeConverter.StandardValuesCollection GetStandardValues(
				ITypeDescriptorContext context)
			{
				// The empty entry lets the designer show an Action with no value.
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
				});
			}
		}
		
		/// <summary>
		/// Three of the entries are sent as jobtype=...; the "standard " entry omits the parameter.
		/// </summary>
		internal class JobTypePropertyConverter : StringConverter
		{
			public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
			{
				return true;
			}
			
			public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
			{
				return true;
			}
			
			public override TypeConverter.StandardValuesCollection GetStandardValues(
				ITypeDescriptorContext context)
			{
				// The trailing space in "standard " is part of the value that is compared in
				// Execute.
				return new TypeConverter.StandardValuesCollection(new string[] {
					"standard ",
					"mapreduce",
					"pig",
					"hive"
				});
			}
		}
		
		/// <summary>
		/// Only "graph" and "info" get extra parameters in GET JOB; "definition" and "log" send
		/// just show=.
		/// </summary>
		internal class ShowPropertyConverter : StringConverter
		{
			public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
			{
				return true;
			}
			
			public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
			{
				return true;
			}
			
			public override TypeConverter.StandardValuesCollection GetStandardValues(
				ITypeDescriptorContext context)
			{
				// The chosen text is inserted into the GET JOB URL as given.
				return new TypeConverter.StandardValuesCollection(new string[] {
					"info",
					"definition",
					"log",
					"graph"
				});
			}
		}
		
		#endregion
	}
}
