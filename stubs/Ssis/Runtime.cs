// Stand-in for the SSIS runtime (Microsoft.SqlServer.Dts.Runtime), the host program that loads and
// runs the tasks. No package serves it, so this holds only the types and members that the tasks and
// their editors call, plus the events sink that the host hands in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Microsoft.SqlServer.Dts.Runtime
{
    /// <summary>
    /// Only two results are declared; the SSIS enum also has Completion and Canceled.
    /// </summary>
    public enum DTSExecResult { Success, Failure }

    public enum DTSProductLevel { None }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DtsTaskAttribute : Attribute
    {
        public string DisplayName { get; set; }
        public string UITypeName { get; set; }
        public string TaskType { get; set; }
        public string IconResource { get; set; }
        public string TaskContact { get; set; }
        public string Description { get; set; }
        public DTSProductLevel RequiredProductLevel { get; set; }
    }

    public class Connections { }

    public class EventInfos { }

    public class LogEntryInfos { }

    public class ObjectReferenceTracker { }

    public interface IDTSLogging { }

    public interface IDTSInfoEvents { }

    /// <summary>
    /// Only FireError is declared here; the SSIS interface also raises warnings, information,
    /// progress and other events.
    /// </summary>
    public interface IDTSComponentEvents
    {
        void FireError(int errorCode, string subComponent, string description, string helpFile, int helpContext);
    }

    public interface IDTSComponentPersist
    {
        void LoadFromXML(XmlElement node, IDTSInfoEvents infoEvents);
        void SaveToXML(XmlDocument doc, IDTSInfoEvents infoEvents);
    }

    /// <summary>The base of every task: the host initializes it, then validates and executes it.</summary>
    public abstract class Task
    {
        public virtual void InitializeTask(Connections connections, VariableDispenser variableDispenser,
            IDTSInfoEvents events, IDTSLogging log, EventInfos eventInfos, LogEntryInfos logEntryInfos,
            ObjectReferenceTracker refTracker)
        {
        }

        public virtual DTSExecResult Validate(Connections connections, VariableDispenser variableDispenser,
            IDTSComponentEvents componentEvents, IDTSLogging log)
        {
            return DTSExecResult.Success;
        }

        public virtual DTSExecResult Execute(Connections connections, VariableDispenser variableDispenser,
            IDTSComponentEvents componentEvents, IDTSLogging log, object transaction)
        {
            return DTSExecResult.Success;
        }
    }

    /// <summary>A package variable, named "Namespace::Name".</summary>
    public class Variable
    {
        public Variable(string qualifiedName, object value)
        {
            QualifiedName = qualifiedName;
            Value = value;
        }

        public string QualifiedName { get; private set; }
        public object Value { get; set; }
        public bool SystemVariable { get { return QualifiedName.StartsWith("System::"); } }
        public TypeCode DataType { get { return Convert.GetTypeCode(Value); } }
    }

    public class Variables : IEnumerable
    {
        private readonly List<Variable> items;

        internal Variables(IEnumerable<Variable> items)
        {
            this.items = new List<Variable>(items);
        }

        public VariableEnumerator GetEnumerator()
        {
            return new VariableEnumerator(items.GetEnumerator());
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>Releases what LockOneForRead locked: the collection holds nothing afterwards.</summary>
        public void Unlock()
        {
            items.Clear();
        }
    }

    public class VariableEnumerator : IEnumerator
    {
        private List<Variable>.Enumerator inner;

        internal VariableEnumerator(List<Variable>.Enumerator inner)
        {
            this.inner = inner;
        }

        public Variable Current { get { return inner.Current; } }
        object IEnumerator.Current { get { return inner.Current; } }
        public bool MoveNext() { return inner.MoveNext(); }
        void IEnumerator.Reset() { throw new NotSupportedException(); }
    }

    /// <summary>Hands the package's variables to a task, by qualified name.</summary>
    public class VariableDispenser
    {
        private readonly List<Variable> variables;

        internal VariableDispenser(List<Variable> variables)
        {
            this.variables = variables;
        }

        public bool Contains(string variable)
        {
            // Only an exact qualified name matches here, whereas SSIS also accepts a bare name
            // without its namespace.
            return variables.Exists(v => v.QualifiedName == variable);
        }

        public void LockOneForRead(string variable, ref Variables variables)
        {
            // An unknown name gives an empty collection here, whereas SSIS throws.
            variables = new Variables(this.variables.FindAll(v => v.QualifiedName == variable));
        }
    }

    /// <summary>Wraps a task in the package, with the package's variables.</summary>
    public class TaskHost
    {
        private readonly List<Variable> variables;

        public TaskHost(Task task, IEnumerable<Variable> variables)
        {
            InnerObject = task;
            this.variables = new List<Variable>(variables);
            Properties = new DtsProperties(task);
            VariableDispenser = new VariableDispenser(this.variables);
        }

        public object InnerObject { get; private set; }
        public DtsProperties Properties { get; private set; }
        public VariableDispenser VariableDispenser { get; private set; }
        public Variables Variables { get { return new Variables(variables); } }
    }

    /// <summary>The task's public properties, by name.</summary>
    public class DtsProperties
    {
        private readonly object task;

        internal DtsProperties(object task)
        {
            this.task = task;
        }

        /// <summary>The named property of the task, or null where the task has none.</summary>
        public DtsProperty this[string name]
        {
            get
            {
                PropertyInfo property = task.GetType().GetProperty(name);
                // SSIS throws for an unknown property name instead of giving null.
                return property == null ? null : new DtsProperty(property);
            }
        }
    }

    public class DtsProperty
    {
        private readonly PropertyInfo property;

        internal DtsProperty(PropertyInfo property)
        {
            this.property = property;
        }

        public object GetValue(object taskHost)
        {
            return property.GetValue(((TaskHost)taskHost).InnerObject, null);
        }

        public void SetValue(object taskHost, object value)
        {
            property.SetValue(((TaskHost)taskHost).InnerObject, value, null);
        }
    }

    /// <summary>
    /// The events sink that the host hands to a task: it keeps each error and writes it out.
    /// </summary>
    public class HostEvents : IDTSComponentEvents, IDTSInfoEvents
    {
        private readonly TextWriter output;

        public HostEvents(TextWriter output)
        {
            this.output = output;
            Errors = new List<string>();
        }

        public List<string> Errors { get; private set; }

        public void FireError(int errorCode, string subComponent, string description, string helpFile, int helpContext)
        {
            Errors.Add(description);
            if (output != null)
                output.WriteLine("Error {0} in {1}: {2}", errorCode, subComponent, description);
        }
    }
}
