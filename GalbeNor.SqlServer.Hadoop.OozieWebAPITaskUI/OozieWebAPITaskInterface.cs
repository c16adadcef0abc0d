using System;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Design;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.SqlServer.Dts.Runtime.Design;
using GalbeNor.SqlServer.Hadoop.OozieWebAPITaskUI;

namespace GalbeNor.SqlServer.Hadoop
{
    /// <summary>
    /// Hooks the task into the designer. The designer calls Initialize first and then GetView to
    /// get the editor.
    /// </summary>
    public class OozieWebAPITaskInterface : IDtsTaskUI
    {

        TaskHost _taskHost;
        IServiceProvider _serviceProvider;

        public OozieWebAPITaskInterface()
        {
        }


        /// <summary>
        /// The host and the service provider are kept for GetView. Calling GetView before this
        /// passes null to the editor.
        /// </summary>
        public void Initialize(TaskHost taskHost, IServiceProvider serviceProvider)
        {
            _taskHost = taskHost;
            _serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Builds a new editor on every call. The host and the service provider go to both the
        /// constructor and the properties, so the editor has them whichever way it reads them.
        /// </summary>
        public ContainerControl GetView()
        {
            OozieWebAPITaskEditor editor = new OozieWebAPITaskEditor(this._taskHost, this._serviceProvider);
            editor.TaskHost = this._taskHost;
            editor.ServiceProvider = this._serviceProvider;
            return editor;
        }

        /// <summary>
        /// Does nothing, so removing the task needs no cleanup here.
        /// </summary>
        public void Delete(IWin32Window parentWindow)
        {
        }
        /// <summary>
        /// This method is called when the task user interface is first loaded for a new task.
        /// If additional initialization should occur besides the call to the Initialize method, that initialization should be done here.
        /// </summary>
        /// <param name="parentWindow">An IWin32Window interface that can be used to parent any message boxes or additional user interfaces that the task UI should interact with.</param>
        public void New(IWin32Window parentWindow)
        {
        }


    }
}
