/*
 * Drives the two task editors through IDtsTaskUI as the designer does: Initialize with a TaskHost,
 * GetView, then show the form. The tests then read the grid's browsable rows, change rows so that
 * the grid reports the change, switch category nodes and click Ok or Cancel. A WinForms timer
 * started for each test closes any "Property Editor Error" box and records it, and Dispose fails
 * the test if one appeared. The assertions check which rows each operation shows, that the
 * Operation drop-down matches the task's own converter, and that edits reach the task only on Ok.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using Xunit;

namespace GalbeNor.SqlServer.Hadoop.Tests
{
    /// <summary>The editors as the designer drives them: Initialize, GetView, shown under Xvfb.</summary>
    public class EditorTests : IDisposable
    {
        /// <summary>
        /// These rows appear in every operation's General view. Expected adds the operation's own
        /// rows and sorts them, so Expected("RenamePath") gives CRUDMethod, Host, Operation,
        /// PathPrefix, Port, RenamePath, matching Rows, which is sorted the same way.
        /// </summary>
        static readonly string[] General = { "Host", "Port", "PathPrefix", "Operation", "CRUDMethod" };

        /// <summary>Message boxes that the editors opened: each is closed at once, so that no test waits on one.</summary>
        readonly System.Collections.Generic.List<string> boxes = new System.Collections.Generic.List<string>();
        /// <summary>
        /// A WinForms timer ticks on the UI thread only while messages are pumped, which happens in
        /// Application.DoEvents and in the message loop that a modal box runs. Because of this, a
        /// box opened during an edit is still closed 50 ms later.
        /// </summary>
        readonly Timer closer = new Timer { Interval = 50 };

        public EditorTests()
        {
            closer.Tick += (sender, e) =>
            {
                // ToList copies the matches first, because closing a form removes it from
                // Application.OpenForms while the loop would still be enumerating it.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Text == "Property Editor Error").ToList())
                {
                    boxes.Add(box.Text);
                    box.Close();
                }
            };
            closer.Start();
        }

        public void Dispose()
        {
            // xUnit makes a new instance for each test and disposes it afterwards, so this check
            // covers exactly one test.
            closer.Dispose();
            Assert.Empty(boxes);
        }

        /// <summary>
        /// The service provider is null. DoEvents lets the shown form handle its pending messages,
        /// such as Load, before the tests query its controls. The cast throws if the view is not a
        /// Form.
        /// </summary>
        Form Open(IDtsTaskUI ui, Task task, params Variable[] variables)
        {
            ui.Initialize(new TaskHost(task, variables), null);
            Form view = (Form)ui.GetView();
            view.Show();
            Application.DoEvents();
            return view;
        }

        /// <summary>
        /// Searches depth-first with the control itself first, so it gives the first match in
        /// pre-order, or null when nothing matches.
        /// </summary>
        static T Find<T>(Control control, Func<T, bool> wanted) where T : Control
        {
            if (control is T && wanted((T)control))
                return (T)control;
            return control.Controls.Cast<Control>().Select(c => Find(c, wanted)).FirstOrDefault(found => found != null);
        }

        static PropertyGrid Grid(Form view)
        {
            return Find<PropertyGrid>(view, g => true);
        }

        static string[] Rows(Form view)
        {
            // Only the properties that the selected object reports as browsable are counted. They
            // are sorted by name so that the result can be compared with Expected.
            return TypeDescriptor.GetProperties(Grid(view).SelectedObject, new Attribute[] { BrowsableAttribute.Yes })
                .Cast<PropertyDescriptor>().Select(p => p.Name).OrderBy(n => n).ToArray();
        }

        static string[] Expected(params string[] rows)
        {
            return General.Concat(rows).OrderBy(n => n).ToArray();
        }

        static object Value(Form view, string property)
        {
            // Reads through TypeDescriptor on the grid's selected object, which can be an object
            // other than the task.
            return TypeDescriptor.GetProperties(Grid(view).SelectedObject)[property].GetValue(Grid(view).SelectedObject);
        }

        /// <summary>Changes a row as a person does in the grid: the row is selected, its value set, the grid reports it.</summary>
        static void Edit(Form view, string property, object value)
        {
            PropertyGrid grid = Grid(view);
            // The walk starts from the root item because the rows sit beneath category items.
            GridItem root = grid.SelectedGridItem;
            while (root.Parent != null)
                root = root.Parent;
            // The root's children are category items and their children are property rows. Single
            // throws unless exactly one visible row carries the label, so only a row shown for the
            // current operation can be edited.
            grid.SelectedGridItem = root.GridItems.Cast<GridItem>().SelectMany(c => c.GridItems.Cast<GridItem>()).Single(i => i.Label == property);
            // The old value is kept for the event arguments, as the grid supplies it after a real
            // edit.
            object old = Value(view, property);
            TypeDescriptor.GetProperties(grid.SelectedObject)[property].SetValue(grid.SelectedObject, value);
            // SetValue alone raises no PropertyValueChanged. Calling the protected
            // OnPropertyValueChanged through reflection raises the event as a person's edit would,
            // so the editor's handler runs and can rebuild the rows.
            typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(grid, new object[] { new PropertyValueChangedEventArgs(grid.SelectedGridItem, old) });
        }

        /// <summary>The operations that the grid's Operation drop-down offers; the task's own list must be the same.</summary>
        static string[] Operations(Form view, Task task)
        {
            string[] offered = TypeDescriptor.GetProperties(Grid(view).SelectedObject)["Operation"].Converter.GetStandardValues().Cast<string>().ToArray();
            // The drop-down's list must equal the task's list in both content and order.
            Assert.Equal(offered, TypeDescriptor.GetProperties(task)["Operation"].Converter.GetStandardValues().Cast<string>());
            return offered;
        }

        static void Click(Form view, string button)
        {
            // DoEvents lets the form handle the click, such as setting its DialogResult and
            // closing.
            Find<Button>(view, b => b.Text == button).PerformClick();
            Application.DoEvents();
        }

        [Fact]
        public void WebHdfsEditorShowsTheOperationsRowsAndSwitchesThem()
        {
            // The remote path starts out given by a variable, so the RemoteVariable row shows in
            // place of RemotePath.
            WebHDFSTask task = new WebHDFSTask { Operation = "RENAME", IsRemotePathVariable = true, RemoteVariable = "User::Remote", RenamePath = "/b" };
            Form view = Open(new HadoopWebHDFSTaskInterface(), task, new Variable("User::Remote", "a"));
            Assert.Equal(Expected("RemoteVariable", "IsRemotePathVariable", "Username", "RenamePath", "IsRenamePathVariable"), Rows(view));
            Assert.Equal(new[] { "OPEN", "GETFILESTATUS", "LISTSTATUS", "GETCONTENTSUMMARY", "GETFILECHECKSUM", "GETHOMEDIRECTORY",
                "CREATE", "MKDIRS", "RENAME", "SETREPLICATION", "SETOWNER", "SETPERMISSION", "APPEND", "DELETE" }, Operations(view, task));

            // Turning the flag off swaps the RemoteVariable row for RemotePath and empties
            // RemoteVariable, as the assertion below checks.
            Edit(view, "IsRemotePathVariable", false);
            Assert.Equal(Expected("RemotePath", "IsRemotePathVariable", "Username", "RenamePath", "IsRenamePathVariable"), Rows(view));
            Assert.Equal("", Value(view, "RemoteVariable"));

            // Switching to CREATE drops the RENAME rows and shows CREATE's rows.
            Edit(view, "Operation", "CREATE");
            Assert.Equal(Expected("LocalPath", "IsLocalPathVariable", "RemotePath", "IsRemotePathVariable", "Username",
                "OverwriteFlag", "Replication", "Permission"), Rows(view));

            TreeView categories = Find<TreeView>(view, t => true);
            // The TreeNodeCollection string indexer finds a node by its Name key. Under Options
            // only the option rows show, with none of the General rows.
            categories.SelectedNode = categories.Nodes["Options"];
            Assert.Equal(new[] { "BlockSize", "BufferSize", "Bytes", "Offset" }, Rows(view));
            categories.SelectedNode = categories.Nodes["General"];
            Assert.Contains("OverwriteFlag", Rows(view));
            view.Close();
        }

        [Fact]
        public void WebHdfsEditorWritesBackOnOkOnly()
        {
            WebHDFSTask task = new WebHDFSTask { Host = "old", Operation = "MKDIRS", RemotePath = "d" };
            Form view = Open(new HadoopWebHDFSTaskInterface(), task);
            Edit(view, "Host", "new");
            // Cancel must leave the task unchanged.
            Click(view, "Cancel");
            Assert.Equal(DialogResult.Cancel, view.DialogResult);
            Assert.Equal("old", task.Host);

            view = Open(new HadoopWebHDFSTaskInterface(), task);
            // Reopening shows the task's old value, so the cancelled edit never reached the task.
            Assert.Equal("old", Value(view, "Host"));
            Edit(view, "Host", "new");
            Edit(view, "Permission", 700);
            Click(view, "Ok");
            Assert.Equal(DialogResult.OK, view.DialogResult);
            // Ok writes back the edited Host and Permission and keeps the untouched Operation and
            // RemotePath.
            Assert.Equal(new object[] { "new", 700, "MKDIRS", "d" }, new object[] { task.Host, task.Permission, task.Operation, task.RemotePath });
        }

        [Fact]
        public void OozieEditorShowsTheOperationsRowsAndSwitchesThem()
        {
            OozieWebAPITask task = new OozieWebAPITask { Operation = "GET JOB", IsJobNameVariable = true, JobNameVariable = "User::Job", DestinationPath = "/tmp/out" };
            // The job name is read from a package variable that is passed into the TaskHost.
            Form view = Open(new OozieWebAPITaskInterface(), task, new Variable("User::Job", "0000001-W"));
            Assert.Equal(Expected("DestinationPath", "IsDestinationPathVariable", "JobNameVariable", "IsJobNameVariable", "Show", "ShowKillFlag"), Rows(view));
            Assert.Equal(new[] { "GET STATUS", "SET STATUS", "GET VERSIONS", "GET OS-ENV",
                "GET JAVA-SYS-PROPERTIES", "GET CONFIGURATION", "GET INSTRUMENTATION", "GET BUILD-VERSION", "GET AVAILABLE-TIMEZONES",
                "GET QUEUE-DUMP", "GET JOBS", "GET BULK JOBS", "GET JOB", "SET COORDINATOR JOB", "START JOB", "SUSPEND JOB", "RESUME JOB",
                "DRYRUN JOB", "CHANGE JOB", "RE-RUN JOB", "KILL JOB", "RE-RUN COORDINATOR JOB", "RE-RUN BUNDLE JOB", "SUBMIT JOB" }, Operations(view, task));

            // Turning the variable flag on swaps the DestinationPath row for DestinationVariable
            // and empties DestinationPath.
            Edit(view, "IsDestinationPathVariable", true);
            Assert.Equal(Expected("DestinationVariable", "IsDestinationPathVariable", "JobNameVariable", "IsJobNameVariable", "Show", "ShowKillFlag"), Rows(view));
            Assert.Equal("", Value(view, "DestinationPath"));

            Edit(view, "Operation", "SUBMIT JOB");
            Assert.Equal(Expected("DestinationVariable", "IsDestinationPathVariable", "SourcePath", "IsSourcePathVariable", "JobType", "StartJobFlag"), Rows(view));
            view.Close();
        }

        [Fact]
        public void OozieEditorShowsEachOperationsMethodAndAction()
        {
            // CRUDMethod, PathPrefix and Action follow from the chosen operation: SUSPEND JOB
            // gives PUT, /oozie/v1/job/ and suspend, and the two re-run operations below each get
            // their own action.
            Form view = Open(new OozieWebAPITaskInterface(), new OozieWebAPITask { Operation = "SUSPEND JOB", JobName = "0000001-W" });
            Assert.Equal(new object[] { "PUT", "/oozie/v1/job/", "suspend" },
                new[] { Value(view, "CRUDMethod"), Value(view, "PathPrefix"), Value(view, "Action") });
            Edit(view, "Operation", "RE-RUN COORDINATOR JOB");
            Assert.Equal("coord-rerun", Value(view, "Action"));
            Edit(view, "Operation", "RE-RUN BUNDLE JOB");
            Assert.Equal("bundle-rerun", Value(view, "Action"));
            view.Close();
        }

        [Fact]
        public void OozieEditorWritesBackOnOkOnly()
        {
            OozieWebAPITask task = new OozieWebAPITask { Host = "old", Operation = "SUBMIT JOB", JobType = "pig", SourcePath = "/tmp/job.xml", DestinationPath = "/tmp/out" };
            Form view = Open(new OozieWebAPITaskInterface(), task);
            Edit(view, "Host", "new");
            Click(view, "Cancel");
            Assert.Equal(DialogResult.Cancel, view.DialogResult);
            Assert.Equal("old", task.Host);

            view = Open(new OozieWebAPITaskInterface(), task);
            PropertyDescriptor jobType = TypeDescriptor.GetProperties(Grid(view).SelectedObject)["JobType"];
            Edit(view, "JobType", jobType.Converter.GetStandardValues().Cast<string>().First());    // standard
            Edit(view, "Host", "new");
            Click(view, "Ok");
            Assert.Equal(DialogResult.OK, view.DialogResult);
            Assert.Equal(new object[] { "new", "SUBMIT JOB", "/tmp/job.xml" }, new object[] { task.Host, task.Operation, task.SourcePath });
            Assert.Equal(TypeDescriptor.GetProperties(task)["JobType"].Converter.GetStandardValues().Cast<string>().First(), task.JobType);
        }
    }
}
