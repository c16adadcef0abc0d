// The start. SSIS is the host that loads these tasks and no package serves it, so this example does
// the host's part and no more:
//   run TASK.xml [Namespace::Name=value ...]   LoadFromXML, InitializeTask, Validate, Execute
//   edit TASK.xml [WEBHDFS|OOZIE]              the task's editor; Ok saves the task to TASK.xml
// WEBHDFS or OOZIE names the kind of task for a TASK.xml that does not exist yet.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using GalbeNor.SqlServer.Hadoop;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;

static class Program
{
    [STAThread]
    static int Main(string[] args)
    {
        // Bad arguments exit with 2, the same code as an unknown kind below. A task that fails to
        // load, initialize, validate or execute exits with 1.
        if (args.Length < 2 || (args[0] != "run" && args[0] != "edit"))
        {
            Console.Error.WriteLine("usage: run TASK.xml [Namespace::Name=value ...] | edit TASK.xml [WEBHDFS|OOZIE]");
            return 2;
        }
        string path = args[1];
        XmlDocument saved = new XmlDocument();
        bool isNew = !File.Exists(path);
        // For an existing file, the kind comes from the root element and any third argument is
        // ignored. For example, a root named OozieWebAPITask gives "OOZIE", while a root named Foo
        // stays "Foo" and is reported by the else branch.
        string kind = isNew ? (args.Length > 2 ? args[2] : "") : null;
        if (!isNew)
        {
            saved.Load(path);
            kind = saved.DocumentElement.Name == "HadoopWebHDFSTask" ? "WEBHDFS"
                : saved.DocumentElement.Name == "OozieWebAPITask" ? "OOZIE" : saved.DocumentElement.Name;
        }

        Task task;
        IDtsTaskUI ui;
        if (kind == "WEBHDFS")
        {
            task = new WebHDFSTask();
            ui = new HadoopWebHDFSTaskInterface();
        }
        else if (kind == "OOZIE")
        {
            task = new OozieWebAPITask();
            ui = new OozieWebAPITaskInterface();
        }
        else
        {
            Console.Error.WriteLine(isNew ? "{0} does not exist: name the kind of task, WEBHDFS or OOZIE"
                : "{0} holds no HadoopWebHDFSTask or OozieWebAPITask element", path);
            return 2;
        }

        List<Variable> variables = new List<Variable>();
        // Each argument from index 2 on is split at its first '=', so "User::Dir=a=b" gives the
        // name "User::Dir" and the value "a=b". Arguments with no '=', or that begin with '=', are
        // skipped, which lets the kind word WEBHDFS or OOZIE sit in the same list.
        for (int i = 2; i < args.Length; i++)
        {
            int equals = args[i].IndexOf('=');
            if (equals > 0)
                variables.Add(new Variable(args[i].Substring(0, equals), args[i].Substring(equals + 1)));
        }
        TaskHost host = new TaskHost(task, variables);
        HostEvents events = new HostEvents(Console.Out);
        try
        {
            // A new task is not loaded, so it keeps the values its constructor gives it.
            if (!isNew)
                ((IDTSComponentPersist)task).LoadFromXML(saved.DocumentElement, events);
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine("LoadFromXML: {0}", ex.Message);
            return 1;
        }

        return args[0] == "run" ? Run(task, host, events) : Edit(task, host, ui, isNew, path, events);
    }

    /// <summary>
    /// The calls follow the host's order. Execute runs only after Validate returns Success, and the
    /// exit code is 0 only when the last result is Success.
    /// </summary>
    static int Run(Task task, TaskHost host, HostEvents events)
    {
        try
        {
            task.InitializeTask(new Connections(), host.VariableDispenser, events, null, new EventInfos(),
                new LogEntryInfos(), new ObjectReferenceTracker());
        }
        catch (Exception ex)
        {
            Console.WriteLine("InitializeTask: {0}", ex.Message);
            return 1;
        }
        DTSExecResult result = task.Validate(new Connections(), host.VariableDispenser, events, null);
        Console.WriteLine("Validate: {0}", result);
        if (result == DTSExecResult.Success)
        {
            result = task.Execute(new Connections(), host.VariableDispenser, events, null, null);
            Console.WriteLine("Execute: {0}", result);
        }
        return result == DTSExecResult.Success ? 0 : 1;
    }

    /// <summary>
    /// Initialize has to come before New and GetView, since the editor reads the task and its
    /// variables through the host. New is called only for a task that has no file yet.
    /// </summary>
    static int Edit(Task task, TaskHost host, IDtsTaskUI ui, bool isNew, string path, HostEvents events)
    {
        ui.Initialize(host, null);
        if (isNew)
            ui.New(null);
        using (Form view = (Form)ui.GetView())
        {
            // Cancelling returns before SaveToXML, so the file on disk is left as it was.
            if (view.ShowDialog() != DialogResult.OK)
                return 1;
        }
        // The task writes its whole state into a fresh document, which then replaces TASK.xml
        // outright rather than merging with the old content.
        XmlDocument doc = new XmlDocument();
        ((IDTSComponentPersist)task).SaveToXML(doc, events);
        doc.Save(path);
        Console.WriteLine("Saved {0}", path);
        return 0;
    }
}
