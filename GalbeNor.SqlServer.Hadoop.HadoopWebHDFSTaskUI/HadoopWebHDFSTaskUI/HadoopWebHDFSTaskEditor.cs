/*
 * Provides a Windows Forms dialog that edits the settings of an SSIS task through a property grid.
 * On Load it copies each named value from the TaskHost's property collection into a
 * HadoopWebHDFSProperties object, filling in a default when a value is missing or null, and binds
 * that object to the grid. Which grid rows appear is controlled by rewriting the private value of
 * each property's BrowsableAttribute through reflection. The chosen operation picks a whitelist of
 * names, and each path/variable flag then shows one member of its pair and clears the other. The
 * tree on the left switches between that operation view and a fixed Options view. Ok writes the
 * grid's values back to the task host by name and closes; Cancel closes without writing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;

namespace GalbeNor.SqlServer.Hadoop.HadoopWebHDFSTaskUI
{
    /// <summary>
    /// The caller reads DialogResult after the form closes. It is OK only when every write in
    /// btnOk_Click succeeded, and Cancel when the Cancel button was pressed.
    /// </summary>
    public class HadoopWebHDFSTaskEditor : Form
    {
        /// <summary>
        /// The task whose properties are read in Load and written in btnOk_Click. It may be null:
        /// Load then uses fixed defaults, and Ok writes nothing.
        /// </summary>
        TaskHost _taskHost;
        Connections _connections;
        /// <summary>
        /// Handed to the HadoopWebHDFSProperties constructor in Load; this form uses it nowhere
        /// else.
        /// </summary>
        IServiceProvider _serviceProvider;        
        /// <summary>
        /// The object bound to the grid. It is null until Load runs. HideFields, IsOperation and
        /// the three path/variable methods all read and change it, so none of them may run before
        /// Load.
        /// </summary>
        HadoopWebHDFSProperties properties;

        /// <summary>
        /// Designer container for non-control components; it is released in Dispose.
        /// </summary>
        private IContainer components = null;
        private Panel panel1;
        private Panel panel2;
        private Panel panel3;
        private SplitContainer splitContainer1;
        private PropertyGrid progProperties;
        private Button btnCancel;
        private Button btnOk;
        private PictureBox pictureBox1;
        private Label lblDescription;
        private Panel panel4;
        private TreeView treeViewCategories;
        private Button btnHelp;


        /// <summary>
        /// Set by the constructor. Load and btnOk_Click read the backing field directly, so any
        /// later assignment here before Load is what both of them see.
        /// </summary>
        public TaskHost TaskHost
        {
            get { return _taskHost; }
            set { _taskHost = value; }
        }

        public Connections connections { get { return _connections; } }

        public IServiceProvider ServiceProvider { get { return _serviceProvider; } set { _serviceProvider = value; } }


        /// <summary>
        /// InitializeComponent must run first so the controls and their event handlers exist.
        /// Nothing is read from the task host here; that waits for the Load event.
        /// </summary>
        public HadoopWebHDFSTaskEditor(TaskHost taskHost, IServiceProvider serviceprovider)
        {
            InitializeComponent();
            TaskHost = taskHost;           
            _serviceProvider = serviceprovider;            
        }

        

        /// <summary>
        /// Whitelists of property names, one per operation, passed to HideFields by IsOperation.
        /// Listed names become grid rows and every other property of the properties object is
        /// hidden. CREATE is the only list with OverwriteFlag, and it also carries Replication and
        /// Permission. Names must match property names exactly, because HideFields compares them by
        /// exact string equality.
        /// </summary>
        private string[] _operationCREATE = new string[]
        {
            "Host",
            "Port",
            "PathPrefix",
            "Operation",
            "CRUDMethod",
            "LocalPath",
            "LocalVariable",
            "IsLocalPathVariable",
            "RemotePath",
            "RemoteVariable",
            "IsRemotePathVariable",
            "Username",
            "OverwriteFlag",
            "Replication",
            "Permission"
        };

        /// <summary>
        /// MKDIRS works only on the remote path, so it has no local path rows. Its entries are the
        /// same as SETPERMISSION's.
        /// </summary>
        private string[] _operationMKDIRS = new string[]
        {
            "Host",
            "Port",
            "PathPrefix",
            "Operation",
            "CRUDMethod",
            "RemotePath",
            "RemoteVariable",
            "IsRemotePathVariable",
            "Username",
            "Permission"
        };

        /// <summary>
        /// RENAME adds the rename target trio. IsOperation then narrows that path/variable pair
        /// with IsRenamePathVariable.
        /// </summary>
        private string[] _operationRENAME = new string[]
        {
            "Host",
            "Port",
            "PathPrefix",
            "Operation",
            "CRUDMethod",
            "RemotePath",
            "RemoteVariable",
            "IsRemotePathVariable",
            "Username",
            "RenamePath",
            "RenameVariable",
            "IsRenamePathVariable"
        };

        /// <summary>
        /// Differs from the MKDIRS list only by holding Replication where MKDIRS holds Permission.
        /// </summary>
        private string[] _operationSETREPLICATION = new string[]
        {
            "Host",
            "Port",
            "PathPrefix",
            "Operation",
            "CRUDMethod",
            "RemotePath",
            "RemoteVariable",
            "IsRemotePathVariable",
            "Username",
            "Replication"
        };

        /// <summary>
        /// Adds Owner and Group to the remote-path base set of nine names.
        /// </summary>
        private string[] _operationSETOWNER = new string[]
        {
            "Host",
            "Port",
            "PathPrefix",
            "Operation",
            "CRUDMethod",
            "RemotePath",
            "RemoteVariable",
            "IsRemotePathVariable",
            "Username",
            "Owner",
            "Group"
        };

        private string[] _operationSETPERMISSION = new string[]
        {
            "Host",
            "Port",
            "PathPrefix",
            "Operation",
            "CRUDMethod",
            "RemotePath",
            "RemoteVariable",
            "IsRemotePathVariable",
            "Username",
            "Permission"
        };

        /// <summary>
        /// OPEN, GETFILESTATUS, LISTSTATUS, GETCONTENTSUMMARY, GETFILECHECKSUM and APPEND hold the
        /// same twelve names. These are the connection settings plus both the local and the remote
        /// path/variable pairs.
        /// </summary>
        private string[] _operationOPEN = new string[]
        {
            "Host",
            "Port",
            "PathPrefix",
            "Operation",
            "CRUDMethod",
            "LocalPath",
            "LocalVariable",
            "IsLocalPathVariable",
            "RemotePath",
            "RemoteVariable",
            "IsRemotePathVariable",
            "Username"
        };

        private string[] _operationGETFILESTATUS = new string[]
        {
            "Host",
            "Port",                        
            "PathPrefix",
            "Operation",
            "CRUDMethod",
            "LocalPath",
            "LocalVariable",
            "IsLocalPathVariable",
            "RemotePath",
            "RemoteVariable",
            "IsRemotePathVariable",
            "Username"
        };

        private string[] _operationLISTSTATUS = new string[]
        {
            "Host",
            "Port",                        
            "PathPrefix",
            "Operation",
            "CRUDMethod",
            "LocalPath",
            "LocalVariable",
            "IsLocalPathVariable",
            "RemotePath",
            "RemoteVariable",
            "IsRemotePathVariable",
            "Username"
        };

        private string[] _operationGETCONTENTSUMMARY = new string[]
        {
            "Host",
            "Port",                        
            "PathPrefix",
            "Operation",
            "CRUDMethod",
            "LocalPath",
            "LocalVariable",
            "IsLocalPathVariable",
            "RemotePath",
            "RemoteVariable",
            "IsRemotePathVariable",
            "Username"
        };

        private string[] _operationGETFILECHECKSUM = new string[]
        {
            "Host",
            "Port",                        
            "PathPrefix",
            "Operation",
            "CRUDMethod",
            "LocalPath",
            "LocalVariable",
            "IsLocalPathVariable",
            "RemotePath",
            "RemoteVariable",
            "IsRemotePathVariable",
            "Username"
        };

        /// <summary>
        /// Has the local pair but no remote path rows, so IsOperation resolves only the local pair
        /// for this operation.
        /// </summary>
        private string[] _operationGETHOMEDIRECTORY = new string[]
        {
            "Host",
            "Port",                        
            "PathPrefix",
            "Operation",
            "CRUDMethod",
            "LocalPath",
            "LocalVariable",
            "IsLocalPathVariable",
            "Username"
        };

        private string[] _operationAPPEND = new string[]
        {
            "Host",
            "Port",                        
            "PathPrefix",
            "Operation",
            "CRUDMethod",
            "LocalPath",
            "LocalVariable",
            "IsLocalPathVariable",
            "RemotePath",
            "RemoteVariable",
            "IsRemotePathVariable",
            "Username"
        };

        /// <summary>
        /// DELETE is the only list containing RecursiveFlag.
        /// </summary>
        private string[] _operationDELETE = new string[]
        {
            "Host",
            "Port",
            "PathPrefix",
            "Operation",
            "CRUDMethod",
            "RemotePath",
            "RemoteVariable",
            "IsRemotePathVariable",
            "Username",
            "RecursiveFlag"
        };

        /// <summary>
        /// Used for the Options tree node: only these four rows show. No operation list contains
        /// any of them, so they are hidden again whenever the operation view is re-applied.
        /// </summary>
        private string[] _operationOPTIONS = new string[]
        {
            "Offset",
            "Bytes",
            "BufferSize",
            "BlockSize"
        };

        /// <summary>
        /// Runs once when the form loads. Each task property is read by name; if it is missing from
        /// the collection or its value is null, the default written beside it is used. Values pass
        /// through their string form, so a stored Permission of 644 becomes "644" and then the
        /// integer 644 again. If any conversion throws, the catch shows the error and stops: the
        /// remaining properties are not assigned, and the grid is never given its object.
        /// </summary>
        private void HadoopWebHDFSTaskEditor_Load(object sender, EventArgs e)
        {
            // Created before the try so the field is set even if reading the task fails. The
            // constructor receives null when no task host was given.
            properties = new HadoopWebHDFSProperties(TaskHost, ServiceProvider);

            try
            {
                // With no task host there is nothing to read, so the else branch at the end
                // assigns every field a fixed default.
                if (_taskHost != null)
                {
                    // Each block below repeats this same shape: check that the named property
                    // exists, read it with the task host as owner, then fall back when the value
                    // is null.
                    if (_taskHost.Properties["Host"] != null)
                    {
                        object value = _taskHost.Properties["Host"].GetValue(_taskHost);

                        if (value != null)
                        {
                            properties.Host = value.ToString();
                        }
                        else
                        {
                            properties.Host = "localhost";
                        }
                    }
                    else
                    {
                        properties.Host = "localhost";
                    }

                    if (_taskHost.Properties["Port"] != null)
                    {
                        object value = _taskHost.Properties["Port"].GetValue(_taskHost);

                        if (value != null)
                        {
                            // Convert.ToInt32 on the text throws FormatException for non-numeric
                            // text and OverflowException beyond the Int32 range. Either one ends
                            // the whole load through the catch below.
                            properties.Port = Convert.ToInt32(value.ToString());
                        }
                        else
                        {
                            // 14000 is the fallback port both when the property is absent and when
                            // its value is null.
                            properties.Port = 14000;
                        }
                    }
                    else
                    {
                        properties.Port = 14000;
                    }

                    if (_taskHost.Properties["Permission"] != null)
                    {
                        object value = _taskHost.Properties["Permission"].GetValue(_taskHost);

                        if (value != null)
                        {
                            // Permission is held as a plain base-10 integer. A stored 755 is
                            // parsed by Convert.ToInt32 as the number seven hundred fifty-five.
                            properties.Permission = Convert.ToInt32(value.ToString());
                        }
                        else
                        {
                            properties.Permission = 755;
                        }
                    }
                    else
                    {
                        properties.Permission = 755;
                    }

                    if (_taskHost.Properties["Operation"] != null)
                    {
                        object value = _taskHost.Properties["Operation"].GetValue(_taskHost);

                        if (value != null)
                        {
                            properties.Operation = value.ToString();
                        }
                        else
                        {
                            // With a task host, the default operation is "OPEN", so IsOperation
                            // below shows the OPEN rows. The no-task-host branch uses an empty
                            // string instead.
                            properties.Operation = "OPEN";
                        }
                    }
                    else
                    {
                        properties.Operation = "OPEN";
                    }

                    if (_taskHost.Properties["Username"] != null)
                    {
                        object value = _taskHost.Properties["Username"].GetValue(_taskHost);

                        if (value != null)
                        {
                            properties.Username = value.ToString();
                        }
                        else
                        {
                            properties.Username = "";
                        }
                    }
                    else
                    {
                        properties.Username = "";
                    }

                    if (_taskHost.Properties["OverwriteFlag"] != null)
                    {
                        object value = _taskHost.Properties["OverwriteFlag"].GetValue(_taskHost);

                        if (value != null)
                        {
                            // Booleans round-trip through text: true.ToString() gives "True",
                            // which Convert.ToBoolean accepts. Other text, such as "yes", throws
                            // and aborts the load.
                            properties.OverwriteFlag = Convert.ToBoolean(value.ToString());
                        }
                        else
                        {
                            properties.OverwriteFlag = false;
                        }
                    }
                    else
                    {
                        properties.OverwriteFlag = false;
                    }

                    if (_taskHost.Properties["RecursiveFlag"] != null)
                    {
                        object value = _taskHost.Properties["RecursiveFlag"].GetValue(_taskHost);

                        if (value != null)
                        {
                            properties.RecursiveFlag = Convert.ToBoolean(value.ToString());
                        }
                        else
                        {
                            properties.RecursiveFlag = false;
                        }
                    }
                    else
                    {
                        properties.RecursiveFlag = false;
                    }

                    // LocalPath, LocalVariable and IsLocalPathVariable are loaded as they are
                    // stored. IsOperation later clears whichever of the two paths the flag makes
                    // inactive.
                    if (_taskHost.Properties["LocalPath"] != null)
                    {
                        object value = _taskHost.Properties["LocalPath"].GetValue(_taskHost);

                        if (value != null)
                        {
                            properties.LocalPath = value.ToString();
                        }
                        else
                        {
                            properties.LocalPath = "";
                        }
                    }
                    else
                    {
                        properties.LocalPath = "";
                    }

                    if (_taskHost.Properties["LocalVariable"] != null)
                    {
                        object value = _taskHost.Properties["LocalVariable"].GetValue(_taskHost);

                        if (value != null)
                        {
                            properties.LocalVariable = value.ToString();
                        }
                        else
                        {
                            properties.LocalVariable = "";
                        }
                    }
                    else
                    {
                        properties.LocalVariable = "";
                    }

                    if (_taskHost.Properties["IsLocalPathVariable"] != null)
                    {
                        object value = _taskHost.Properties["IsLocalPathVariable"].GetValue(_taskHost);

                        if (value != null)
                        {
                            properties.IsLocalPathVariable = Convert.ToBoolean(value.ToString());
                        }
                        else
                        {
                            properties.IsLocalPathVariable = false;
                        }
                    }
                    else
                    {
                        properties.IsLocalPathVariable = false;
                    }

                    // The remote trio follows the same rule as the local one: both values load
                    // here, and the flag decides later which one survives.
                    if (_taskHost.Properties["RemotePath"] != null)
                    {
                        object value = _taskHost.Properties["RemotePath"].GetValue(_taskHost);

                        if (value != null)
                        {
                            properties.RemotePath = value.ToString();
                        }
                        else
                        {
                            properties.RemotePath = "";
                        }
                    }
                    else
                    {
                        properties.RemotePath = "";
                    }

                    if (_taskHost.Properties["RemoteVariable"] != null)
                    {
                        object value = _taskHost.Properties["RemoteVariable"].GetValue(_taskHost);

                        if (value != null)
                        {
                            properties.RemoteVariable = value.ToString();
                        }
                        else
                        {
                            properties.RemoteVariable = "";
                        }
                    }
                    else
                    {
                        properties.RemoteVariable = "";
                    }

                    if (_taskHost.Properties["IsRemotePathVariable"] != null)
                    {
                        object value = _taskHost.Properties["IsRemotePathVariable"].GetValue(_taskHost);

                        if (value != null)
                        {
                            properties.IsRemotePathVariable = Convert.ToBoolean(value.ToString());
                        }
                        else
                        {
                            properties.IsRemotePathVariable = false;
                        }
                    }
                    else
                    {
                        properties.IsRemotePathVariable = false;
                    }

                    // The rename trio is loaded for every operation, but only RENAME shows it and
                    // clears one of its pair.
                    if (_taskHost.Properties["RenamePath"] != null)
                    {
                        object value = _taskHost.Properties["RenamePath"].GetValue(_taskHost);

                        if (value != null)
                        {
                            properties.RenamePath = value.ToString();
                        }
                        else
                        {
                            properties.RenamePath = "";
                        }
                    }
                    else
                    {
                        properties.RenamePath = "";
                    }

                    if (_taskHost.Properties["RenameVariable"] != null)
                    {
                        object value = _taskHost.Properties["RenameVariable"].GetValue(_taskHost);

                        if (value != null)
                        {
                            properties.RenameVariable = value.ToString();
                        }
                        else
                        {
                            properties.RenameVariable = "";
                        }
                    }
                    else
                    {
                        properties.RenameVariable = "";
                    }

                    if (_taskHost.Properties["IsRenamePathVariable"] != null)
                    {
                        object value = _taskHost.Properties["IsRenamePathVariable"].GetValue(_taskHost);

                        if (value != null)
                        {
                            properties.IsRenamePathVariable = Convert.ToBoolean(value.ToString());
                        }
                        else
                        {
                            properties.IsRenamePathVariable = false;
                        }
                    }
                    else
                    {
                        properties.IsRenamePathVariable = false;
                    }

                    // BlockSize, BufferSize, Bytes and Offset are the Options values; each
                    // defaults to 0 when absent or null.
                    if (_taskHost.Properties["BlockSize"] != null)
                    {
                        object value = _taskHost.Properties["BlockSize"].GetValue(_taskHost);

                        if (value != null)
                        {
                            properties.BlockSize = Convert.ToInt32(value.ToString());
                        }
                        else
                        {
                            properties.BlockSize = 0;
                        }
                    }
                    else
                    {
                        properties.BlockSize = 0;
                    }
                    
                    if (_taskHost.Properties["BufferSize"] != null)
                    {
                        object value = _taskHost.Properties["BufferSize"].GetValue(_taskHost);

                        if (value != null)
                        {
                            // BufferSize is the one numeric value read as Int64; every other
                            // number here uses Int32. A stored buffer size above Int32.MaxValue
                            // therefore loads, while the same number in BlockSize would throw.
                            properties.BufferSize = Convert.ToInt64(value.ToString());
                        }
                        else
                        {
                            properties.BufferSize = 0;
                        }
                    }
                    else
                    {
                        properties.BufferSize = 0;
                    }

                    if (_taskHost.Properties["Bytes"] != null)
                    {
                        object value = _taskHost.Properties["Bytes"].GetValue(_taskHost);

                        if (value != null)
                        {
                            properties.Bytes = Convert.ToInt32(value.ToString());
                        }
                        else
                        {
                            properties.Bytes = 0;
                        }
                    }
                    else
                    {
                        properties.Bytes = 0;
                    }
                    if (_taskHost.Properties["Offset"] != null)
                    {
                        object value = _taskHost.Properties["Offset"].GetValue(_taskHost);

                        if (value != null)
                        {
                            properties.Offset = Convert.ToInt32(value.ToString());
                        }
                        else
                        {
                            properties.Offset = 0;
                        }
                    }
                    else
                    {
                        properties.Offset = 0;
                    }
                    // Replication defaults to 0, the same as the Options values.
                    if (_taskHost.Properties["Replication"] != null)
                    {
                        object value = _taskHost.Properties["Replication"].GetValue(_taskHost);

                        if (value != null)
                        {
                            properties.Replication = Convert.ToInt32(value.ToString());
                        }
                        else
                        {
                            properties.Replication = 0;
                        }
                    }
                    else
                    {
                        properties.Replication = 0;
                    }
                    // Owner and Group are text values with an empty-string fallback; only SETOWNER
                    // shows them.
                    if (_taskHost.Properties["Owner"] != null)
                    {
                        object value = _taskHost.Properties["Owner"].GetValue(_taskHost);

                        if (value != null)
                        {
                            properties.Owner =value.ToString();
                        }
                        else
                        {
                            properties.Owner = "";
                        }
                    }
                    else
                    {
                        properties.Owner = "";
                    }
                    if (_taskHost.Properties["Group"] != null)
                    {
                        object value = _taskHost.Properties["Group"].GetValue(_taskHost);

                        if (value != null)
                        {
                            properties.Group = value.ToString();
                        }
                        else
                        {
                            properties.Group = "";
                        }
                    }
                    else
                    {
                        properties.Group = "";
                    }
                }
                else
                {
                    // No task host, so fixed defaults are used. Operation is "" here, which
                    // matches no case in IsOperation. HideFields is therefore not called, and the
                    // grid keeps whatever browsable state the attributes already hold.
                    properties.Host = "localhost";
                    properties.Port = 14000;
                    properties.Operation = "";
                    properties.Permission = 755;
                    properties.Username = "";
                    properties.OverwriteFlag = false;
                    properties.RecursiveFlag = false;
                    properties.LocalPath = "";
                    properties.LocalVariable = "";
                    properties.IsLocalPathVariable = false;
                    properties.RemotePath = "";
                    properties.RemoteVariable = "";
                    properties.IsRemotePathVariable = false;
                    properties.BlockSize = 0;
                    properties.BufferSize = 0;
                    properties.Bytes = 0;
                    properties.Offset = 0;
                    properties.Replication = 0;
                    properties.Owner = "";
                    properties.Group = "";
                    properties.RenamePath = "";
                    properties.RenameVariable = "";
                    properties.IsRenamePathVariable = false;
                }

                // Assigned only after every value is loaded, so the grid never shows a half-filled
                // object.
                progProperties.SelectedObject = properties;

                // Applies the operation's row set and resolves the path/variable pairs. This also
                // clears the inactive member of each pair: with IsLocalPathVariable true and a
                // saved LocalPath of "a.txt", LocalPath becomes "" in the object.
                IsOperation(properties.Operation);
            }
            catch (Exception ex)
            {
                // Errors from any step are shown rather than thrown, and the form stays open.
                MessageBox.Show(ex.Source + ": " + ex.Message, "Property Editor Error");
            }
        }

        /// <summary>
        /// Copies the grid object's properties to the task host properties that share their display
        /// names, then sets DialogResult to OK and closes. Rows hidden by the current view are
        /// written too, so a LocalPath cleared to "" is saved as "". If one write throws, the
        /// earlier writes have already happened; the message is shown and the dialog stays open.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Taken outside the try, so a failure here is not caught by this handler.
            PropertyDescriptorCollection descriptors = TypeDescriptor.GetProperties(progProperties.SelectedObject);

            try
            {
                foreach (PropertyDescriptor property in descriptors)
                {
                    // PathPrefix and CRUDMethod are never written to the task. Every other
                    // property needs a task property of the same name; with no task host there is
                    // nothing to write to.
                    if ((_taskHost != null) && (property.DisplayName != "PathPrefix") && (property.DisplayName != "CRUDMethod"))
                    {
                        // The task property is found by display name, so every written grid
                        // property needs a task property with exactly that name. A missing one
                        // throws and stops the loop part way through.
                        _taskHost.Properties[property.DisplayName].SetValue(_taskHost, property.GetValue(progProperties.SelectedObject));
                    }
                }

                // Reached only when every write in the loop succeeded.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Source + ": " + ex.Message, "Property Editor Error");
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Nothing is written to the task host, so edits made in the grid are dropped along
            // with the form.
            DialogResult = DialogResult.Cancel;

            Close();
        }

        /// <summary>
        /// The private field that holds a BrowsableAttribute's value: "browsable" on the .NET Framework,
        /// "<Browsable>k__BackingField" on Mono.
        /// </summary>
        private static FieldInfo BrowsableField(BrowsableAttribute attribute)
        {
            // Tries the .NET Framework field name first and then the Mono one. If neither exists,
            // the result is null and the caller's SetValue throws, which each caller's catch
            // reports.
            return attribute.GetType().GetField("browsable", BindingFlags.NonPublic | BindingFlags.Instance)
                ?? attribute.GetType().GetField("<Browsable>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance);
        }

        #region Methods

        /// <summary>
        /// Shows exactly one of LocalPath and LocalVariable and empties the other, so the saved
        /// task does not carry both. BrowsableAttribute.Browsable has no setter, so the private
        /// field is written by reflection on the attribute object the descriptor returns. The grid
        /// is not refreshed here; callers refresh afterwards. The descriptor lookups sit outside
        /// the try, so a missing property name throws to the caller.
        /// </summary>
        private void IsLocalPathVariable(Boolean isVariable)
        {
            PropertyDescriptor descriptor1 = TypeDescriptor.GetProperties(properties)["LocalPath"];
            BrowsableAttribute attribute1 = (BrowsableAttribute)descriptor1.Attributes[typeof(BrowsableAttribute)];

            PropertyDescriptor descriptor2 = TypeDescriptor.GetProperties(properties)["LocalVariable"];
            BrowsableAttribute attribute2 = (BrowsableAttribute)descriptor2.Attributes[typeof(BrowsableAttribute)];

            try
            {
                // Variable mode hides the literal path row and shows the variable row.
                if (isVariable == true)
                {
                    // LocalPath
                    FieldInfo fieldToChange1 = BrowsableField(attribute1);
                    fieldToChange1.SetValue(attribute1, false, BindingFlags.NonPublic | BindingFlags.Instance, null, null);

                    // LocalVariable
                    FieldInfo fieldToChange2 = BrowsableField(attribute2);
                    fieldToChange2.SetValue(attribute2, true, BindingFlags.NonPublic | BindingFlags.Instance, null, null);

                    // The literal path is emptied, e.g. LocalPath "a.txt" becomes "".
                    properties.LocalPath = "";
                }
                else
                {
                    // LocalPath
                    FieldInfo fieldToChange1 = BrowsableField(attribute1);
                    fieldToChange1.SetValue(attribute1, true, BindingFlags.NonPublic | BindingFlags.Instance, null, null);

                    // LocalVariable
                    FieldInfo fieldToChange2 = BrowsableField(attribute2);
                    fieldToChange2.SetValue(attribute2, false, BindingFlags.NonPublic | BindingFlags.Instance, null, null);

                    // Literal mode empties the variable name instead.
                    properties.LocalVariable = "";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Source + ": " + ex.Message, "Property Editor Error");
            }
        }

        /// <summary>
        /// Same pattern as IsLocalPathVariable, applied to RemotePath and RemoteVariable.
        /// </summary>
        private void IsRemotePathVariable(Boolean isVariable)
        {
            PropertyDescriptor descriptor1 = TypeDescriptor.GetProperties(properties)["RemotePath"];
            BrowsableAttribute attribute1 = (BrowsableAttribute)descriptor1.Attributes[typeof(BrowsableAttribute)];

            PropertyDescriptor descriptor2 = TypeDescriptor.GetProperties(properties)["RemoteVariable"];
            BrowsableAttribute attribute2 = (BrowsableAttribute)descriptor2.Attributes[typeof(BrowsableAttribute)];

            try
            {
                if (isVariable == true)
                {
                    // RemotePath
                    FieldInfo fieldToChange1 = BrowsableField(attribute1);
                    fieldToChange1.SetValue(attribute1, false, BindingFlags.NonPublic | BindingFlags.Instance, null, null);

                    // RemoteVariable
                    FieldInfo fieldToChange2 = BrowsableField(attribute2);
                    fieldToChange2.SetValue(attribute2, true, BindingFlags.NonPublic | BindingFlags.Instance, null, null);

                    // Switching to a variable throws away the typed remote path at once, not only
                    // when the dialog is saved.
                    properties.RemotePath = "";
                }
                else
                {
                    // RemotePath
                    FieldInfo fieldToChange1 = BrowsableField(attribute1);
                    fieldToChange1.SetValue(attribute1, true, BindingFlags.NonPublic | BindingFlags.Instance, null, null);

                    // RemoteVariable
                    FieldInfo fieldToChange2 = BrowsableField(attribute2);
                    fieldToChange2.SetValue(attribute2, false, BindingFlags.NonPublic | BindingFlags.Instance, null, null);

                    properties.RemoteVariable = "";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Source + ": " + ex.Message, "Property Editor Error");
            }
        }

        /// <summary>
        /// Same pattern again, for the rename target pair RenamePath and RenameVariable.
        /// </summary>
        private void IsRenamePathVariable(Boolean isVariable)
        {
            PropertyDescriptor descriptor1 = TypeDescriptor.GetProperties(properties)["RenamePath"];
            BrowsableAttribute attribute1 = (BrowsableAttribute)descriptor1.Attributes[typeof(BrowsableAttribute)];

            PropertyDescriptor descriptor2 = TypeDescriptor.GetProperties(properties)["RenameVariable"];
            BrowsableAttribute attribute2 = (BrowsableAttribute)descriptor2.Attributes[typeof(BrowsableAttribute)];

            try
            {
                if (isVariable == true)
                {
                    // RenamePath
                    FieldInfo fieldToChange1 = BrowsableField(attribute1);
                    fieldToChange1.SetValue(attribute1, false, BindingFlags.NonPublic | BindingFlags.Instance, null, null);

                    // RenameVariable
                    FieldInfo fieldToChange2 = BrowsableField(attribute2);
                    fieldToChange2.SetValue(attribute2, true, BindingFlags.NonPublic | BindingFlags.Instance, null, null);

                    properties.RenamePath = "";
                }
                else
                {
                    // RenamePath
                    FieldInfo fieldToChange1 = BrowsableField(attribute1);
                    fieldToChange1.SetValue(attribute1, true, BindingFlags.NonPublic | BindingFlags.Instance, null, null);

                    // RenameVariable
                    FieldInfo fieldToChange2 = BrowsableField(attribute2);
                    fieldToChange2.SetValue(attribute2, false, BindingFlags.NonPublic | BindingFlags.Instance, null, null);

                    properties.RenameVariable = "";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Source + ": " + ex.Message, "Property Editor Error");
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Rebuilds the General view for one operation name. HideFields runs first and makes every
        /// listed name visible, including both members of each path/variable pair. The pair methods
        /// then hide one of each; swapping that order would leave both members showing. Only pairs
        /// that appear in the operation's list are resolved. An unknown name, or the "" default,
        /// matches no case and only refreshes the grid.
        /// </summary>
        private void IsOperation(string operation)
        {
            switch (operation)
            {
                case "OPEN":
                    {                        
                        HideFields(_operationOPEN);

                        // The flag already stored in the object decides the pair; the if/else
                        // passes it through unchanged.
                        if (properties.IsLocalPathVariable == true)
                        {
                            IsLocalPathVariable(true);
                        }
                        else
                        {
                            IsLocalPathVariable(false);
                        }

                        if (properties.IsRemotePathVariable == true)
                        {
                            IsRemotePathVariable(true);
                        }
                        else
                        {
                            IsRemotePathVariable(false);
                        }                        

                        break;
                    }
                case "GETFILESTATUS":
                    {                                  
                        HideFields(_operationGETFILESTATUS);

                        if (properties.IsLocalPathVariable == true)
                        {
                            IsLocalPathVariable(true);
                        }
                        else
                        {
                            IsLocalPathVariable(false);
                        }

                        if (properties.IsRemotePathVariable == true)
                        {
                            IsRemotePathVariable(true);
                        }
                        else
                        {
                            IsRemotePathVariable(false);
                        }

                        break;
                    }
                case "LISTSTATUS":
                    {                        
                        HideFields(_operationLISTSTATUS);

                        if (properties.IsLocalPathVariable == true)
                        {
                            IsLocalPathVariable(true);
                        }
                        else
                        {
                            IsLocalPathVariable(false);
                        }

                        if (properties.IsRemotePathVariable == true)
                        {
                            IsRemotePathVariable(true);
                        }
                        else
                        {
                            IsRemotePathVariable(false);
                        }

                        break;
                    }
                case "GETCONTENTSUMMARY":
                    {                        
                        HideFields(_operationGETCONTENTSUMMARY);

                        if (properties.IsLocalPathVariable == true)
                        {
                            IsLocalPathVariable(true);
                        }
                        else
                        {
                            IsLocalPathVariable(false);
                        }

                        if (properties.IsRemotePathVariable == true)
                        {
                            IsRemotePathVariable(true);
                        }
                        else
                        {
                            IsRemotePathVariable(false);
                        }

                        break;
                    }
                case "GETFILECHECKSUM":
                    {                        
                        HideFields(_operationGETFILECHECKSUM);

                        if (properties.IsLocalPathVariable == true)
                        {
                            IsLocalPathVariable(true);
                        }
                        else
                        {
                            IsLocalPathVariable(false);
                        }

                        if (properties.IsRemotePathVariable == true)
                        {
                            IsRemotePathVariable(true);
                        }
                        else
                        {
                            IsRemotePathVariable(false);
                        }

                        break;
                    }
                // No remote pair here, so the remote rows stay hidden by HideFields and their
                // values are not cleared.
                case "GETHOMEDIRECTORY":
                    {
                        HideFields(_operationGETHOMEDIRECTORY);

                        if (properties.IsLocalPathVariable == true)
                        {
                            IsLocalPathVariable(true);
                        }
                        else
                        {
                            IsLocalPathVariable(false);
                        }

                        break;
                    }
                // CREATE resolves both pairs, like OPEN; its extra rows need no pair handling.
                case "CREATE":
                    {                        
                        HideFields(_operationCREATE);

                        if (properties.IsLocalPathVariable == true)
                        {
                            IsLocalPathVariable(true);
                        }
                        else
                        {
                            IsLocalPathVariable(false);
                        }

                        if (properties.IsRemotePathVariable == true)
                        {
                            IsRemotePathVariable(true);
                        }
                        else
                        {
                            IsRemotePathVariable(false);
                        }

                        break;
                    }
                // MKDIRS, SETREPLICATION, SETOWNER, SETPERMISSION and DELETE resolve only the
                // remote pair, since their lists have no local path rows.
                case "MKDIRS":
                    {                        
                        HideFields(_operationMKDIRS);

                        if (properties.IsRemotePathVariable == true)
                        {
                            IsRemotePathVariable(true);
                        }
                        else
                        {
                            IsRemotePathVariable(false);
                        }

                        break;
                    }
                // RENAME resolves the remote source pair first and then the rename target pair.
                case "RENAME":
                    {
                        HideFields(_operationRENAME);

                        if (properties.IsRemotePathVariable == true)
                        {
                            IsRemotePathVariable(true);
                        }
                        else
                        {
                            IsRemotePathVariable(false);
                        }

                        if (properties.IsRenamePathVariable == true)
                        {
                            IsRenamePathVariable(true);
                        }
                        else
                        {
                            IsRenamePathVariable(false);
                        }

                        break;
                    }
                case "SETREPLICATION":
                    {                        
                        HideFields(_operationSETREPLICATION);

                        if (properties.IsRemotePathVariable == true)
                        {
                            IsRemotePathVariable(true);
                        }
                        else
                        {
                            IsRemotePathVariable(false);
                        }

                        break;
                    }
                case "SETOWNER":
                    {                        
                        HideFields(_operationSETOWNER);

                        if (properties.IsRemotePathVariable == true)
                        {
                            IsRemotePathVariable(true);
                        }
                        else
                        {
                            IsRemotePathVariable(false);
                        }

                        break;
                    }
                case "SETPERMISSION":
                    {                        
                        HideFields(_operationSETPERMISSION);

                        if (properties.IsRemotePathVariable == true)
                        {
                            IsRemotePathVariable(true);
                        }
                        else
                        {
                            IsRemotePathVariable(false);
                        }

                        break;
                    }
                case "APPEND":
                    {                        
                        HideFields(_operationAPPEND);

                        if (properties.IsLocalPathVariable == true)
                        {
                            IsLocalPathVariable(true);
                        }
                        else
                        {
                            IsLocalPathVariable(false);
                        }

                        if (properties.IsRemotePathVariable == true)
                        {
                            IsRemotePathVariable(true);
                        }
                        else
                        {
                            IsRemotePathVariable(false);
                        }

                        break;
                    }
                case "DELETE":
                    {                        
                        HideFields(_operationDELETE);

                        if (properties.IsRemotePathVariable == true)
                        {
                            IsRemotePathVariable(true);
                        }
                        else
                        {
                            IsRemotePathVariable(false);
                        }

                        break;
                    }
            }

            // Required because changing a BrowsableAttribute value does not notify the grid.
            // Without this call, the old rows stay on screen.
            progProperties.Refresh();
        }

        #endregion

        #region Methods

        /// <summary>
        /// The node text is trimmed and passed on. The designer creates the nodes "General" and
        /// "Options", and HideCategories matches those texts.
        /// </summary>
        private void treeViewCategories_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {                
                HideCategories(((TreeView)sender).SelectedNode.Text.Trim());                
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Source + ": " + ex.Message, "Property Editor Error");
            }
        }

        /// <summary>
        /// Options shows only the four Options rows. Any other text, "General" included, returns to
        /// the current operation's view. HideFields overwrites visibility for every property, so
        /// the operation view is always rebuilt from scratch rather than restored.
        /// </summary>
        private void HideCategories(string category)
        {
            try
            {
                switch (category)
                {
                    case "Options":
                        {
                            HideFields(_operationOPTIONS);

                            // HideFields does not refresh, so the grid has to be refreshed here.
                            progProperties.Refresh();

                            break;
                        }
                    default:
                        {
                            // Uses the operation stored in the object, so an Operation edit made
                            // earlier is reflected when the user returns to General.
                            IsOperation(properties.Operation);

                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Source + ": " + ex.Message, "Property Editor Error");
            }
        }

        /// <summary>
        /// Sets visibility for every public property of the properties object: listed names become
        /// browsable and all others are hidden. Matching uses exact, case-sensitive string
        /// equality, and listed names with no matching property are ignored. For example, passing
        /// _operationOPTIONS leaves Offset, Bytes, BufferSize and BlockSize as the only visible
        /// rows. It does not refresh the grid.
        /// </summary>
        private void HideFields(string[] fields)
        {
            Type type = properties.GetType();
            PropertyInfo[] props = type.GetProperties();

            try
            {
                foreach (PropertyInfo pi in props)
                {
                    if (fields.Contains(pi.Name))
                    {                        
                        // The descriptor is looked up under the reflected property name, so
                        // TypeDescriptor must expose the property under that same name.
                        PropertyDescriptor descriptor = TypeDescriptor.GetProperties(properties)[pi.Name];
                        BrowsableAttribute attribute = (BrowsableAttribute)descriptor.Attributes[typeof(BrowsableAttribute)];

                        FieldInfo field = BrowsableField(attribute);
                        // Each property gets an explicit true or false, so no visibility set by an
                        // earlier view survives this pass.
                        field.SetValue(attribute, true, BindingFlags.NonPublic | BindingFlags.Instance, null, null);
                    }
                    else
                    {
                        PropertyDescriptor descriptor = TypeDescriptor.GetProperties(properties)[pi.Name];
                        BrowsableAttribute attribute = (BrowsableAttribute)descriptor.Attributes[typeof(BrowsableAttribute)];

                        FieldInfo field = BrowsableField(attribute);
                        field.SetValue(attribute, false, BindingFlags.NonPublic | BindingFlags.Instance, null, null);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Source + ": " + ex.Message, "Property Editor Error");
            }
        }


        /// <summary>
        /// Reacts only to the rows that change visibility; other edits need nothing. It switches on
        /// the selected item's label, which is the display name, so the cases match only while
        /// display names equal these texts. An Operation change reruns the whole view, while the
        /// three flags only toggle their own pair. Flipping IsRemotePathVariable to true empties
        /// RemotePath at once.
        /// </summary>
        private void progProperties_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            try
            {
                switch (((PropertyGrid)s).SelectedGridItem.Label)
                {
                    case "IsLocalPathVariable":
                        {
                            // The grid item's value is converted to bool, so the new flag value
                            // decides the pair before the object is read again.
                            if (Convert.ToBoolean(((PropertyGrid)s).SelectedGridItem.Value) == true)
                            {
                                IsLocalPathVariable(true);
                            }
                            else
                            {
                                IsLocalPathVariable(false);
                            }

                            progProperties.Refresh();

                            break;
                        }
                    case "Operation":
                        {
                            // Uses the new value taken from the grid item and re-applies that
                            // operation's whitelist and pairs, based on the flags currently held
                            // in the object.
                            IsOperation(((PropertyGrid)s).SelectedGridItem.Value.ToString());

                            progProperties.Refresh();

                            break;
                        }
                    case "IsRemotePathVariable":
                        {
                            if (Convert.ToBoolean(((PropertyGrid)s).SelectedGridItem.Value) == true)
                            {
                                IsRemotePathVariable(true);
                            }
                            else
                            {
                                IsRemotePathVariable(false);
                            }

                            progProperties.Refresh();

                            break;
                        }
                    case "IsRenamePathVariable":
                        {
                            if (Convert.ToBoolean(((PropertyGrid)s).SelectedGridItem.Value) == true)
                            {
                                IsRenamePathVariable(true);
                            }
                            else
                            {
                                IsRenamePathVariable(false);
                            }

                            progProperties.Refresh();

                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Source + ": " + ex.Message, "Property Editor Error");
            }
        }

        #endregion

        /// <summary>
        /// Opens a compiled help file at a fixed install path, with the Help button as the parent
        /// control.
        /// </summary>
        private void btnHelp_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(btnHelp, @"C:\Program Files (x86)\GalbeNor\HadoopSSISTask\HadoopWebHDFSTask.chm");
        }

        /// <summary>
        /// Follows the designer dispose pattern. The components container holds only non-control
        /// components; the child controls are released by base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Runs after the components are disposed, on Dispose only (not from the finalizer)
            // and once Load has made the properties. It works only on the properties object and
            // the grid, and any error here is shown by the HideCategories catch rather than thrown
            // out of Dispose.
            if (disposing && properties != null)
                HideCategories("General");

            // Called last, so the base form tears down its controls only after the view reset
            // above has finished using the grid.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a header panel docked at the top, a button panel docked at the
        /// bottom, and a fill panel holding a split container. The split container has the category
        /// tree on the left and the property grid on the right. The fill panel is added to Controls
        /// first, so it is docked last and takes the space left by the other two. This method also
        /// wires Load, the three buttons, the tree's AfterSelect and the grid's
        /// PropertyValueChanged.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(HadoopWebHDFSTaskEditor));
            TreeNode treeNodeGeneral = new TreeNode("General");
            TreeNode treeNodeOptions = new TreeNode("Options");
            this.panel1 = new Panel();
            this.lblDescription = new Label();
            this.pictureBox1 = new PictureBox();
            this.panel2 = new Panel();
            this.panel4 = new Panel();
            this.btnHelp = new Button();
            this.btnCancel = new Button();
            this.btnOk = new Button();
            this.panel3 = new Panel();
            this.splitContainer1 = new SplitContainer();
            this.treeViewCategories = new TreeView();
            this.progProperties = new PropertyGrid();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel2.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            ((ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblDescription);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(651, 88);
            this.panel1.TabIndex = 23;
            // 
            // lblDescription
            // 
            this.lblDescription.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.lblDescription.Location = new Point(91, 23);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new Size(540, 59);
            this.lblDescription.TabIndex = 3;
            this.lblDescription.Text = "Configure the properties used to send and receive files from an Hadoop HDFS gateway server and to manage directories on the remote servers. ";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(73, 70);
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.panel4);
            this.panel2.Dock = DockStyle.Bottom;
            this.panel2.Location = new Point(0, 465);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(651, 57);
            this.panel2.TabIndex = 24;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.btnHelp);
            this.panel4.Controls.Add(this.btnCancel);
            this.panel4.Controls.Add(this.btnOk);
            this.panel4.Dock = DockStyle.Right;
            this.panel4.Location = new Point(291, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(360, 57);
            this.panel4.TabIndex = 2;
            // 
            // btnHelp
            // 
            this.btnHelp.Location = new Point(254, 20);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new Size(88, 25);
            this.btnHelp.TabIndex = 2;
            this.btnHelp.Text = "Help";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new EventHandler(this.btnHelp_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(151, 20);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(88, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(46, 20);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(88, 25);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.splitContainer1);
            this.panel3.Dock = DockStyle.Fill;
            this.panel3.Location = new Point(0, 88);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(651, 377);
            this.panel3.TabIndex = 25;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.treeViewCategories);
            this.splitContainer1.Panel1.Padding = new Padding(20, 10, 10, 10);
            this.splitContainer1.Panel2.Controls.Add(this.progProperties);
            this.splitContainer1.Panel2.Padding = new Padding(10, 10, 20, 10);
            this.splitContainer1.Size = new Size(651, 377);
            this.splitContainer1.SplitterDistance = 167;
            this.splitContainer1.TabIndex = 0;
            // 
            // treeViewCategories
            // 
            this.treeViewCategories.Dock = DockStyle.Fill;
            this.treeViewCategories.Location = new Point(20, 10);
            this.treeViewCategories.Name = "treeViewCategories";
            treeNodeGeneral.Name = "General";
            treeNodeGeneral.Text = "General";
            treeNodeOptions.Name = "Options";
            treeNodeOptions.Text = "Options";
            this.treeViewCategories.Nodes.AddRange(new TreeNode[] {
            treeNodeGeneral,
            treeNodeOptions});
            this.treeViewCategories.ShowLines = false;
            this.treeViewCategories.Size = new Size(137, 357);
            this.treeViewCategories.TabIndex = 1;
            this.treeViewCategories.AfterSelect += new TreeViewEventHandler(this.treeViewCategories_AfterSelect);
            // 
            // progProperties
            // 
            this.progProperties.Dock = DockStyle.Fill;
            this.progProperties.Location = new Point(10, 10);
            this.progProperties.Name = "progProperties";
            this.progProperties.Size = new Size(450, 357);
            this.progProperties.TabIndex = 0;
            this.progProperties.ToolbarVisible = false;
            this.progProperties.PropertyValueChanged += new PropertyValueChangedEventHandler(this.progProperties_PropertyValueChanged);
            // 
            // HadoopWebHDFSTaskEditor
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(651, 522);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "HadoopWebHDFSTaskEditor";
            this.Text = "Hadoop WebHDFS Task Editor";
            this.Load += new EventHandler(this.HadoopWebHDFSTaskEditor_Load);
            this.panel1.ResumeLayout(false);
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
