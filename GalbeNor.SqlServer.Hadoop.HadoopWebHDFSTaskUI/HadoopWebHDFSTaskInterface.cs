#region Namespaces

using System;
using System.Windows.Forms;

using Microsoft.SqlServer.Dts.Runtime;
using GalbeNor.SqlServer.Hadoop.HadoopWebHDFSTaskUI;

#endregion

namespace GalbeNor.SqlServer.Hadoop
{
    /// <summary>
    /// UI_Interface is the class that can initializes the User Interface and sends the results to the Package.
    /// </summary>
    /// 
    public class HadoopWebHDFSTaskInterface : Microsoft.SqlServer.Dts.Runtime.Design.IDtsTaskUI
    {
        #region Member Variables

        /// <summary>
        /// Held from Initialize until GetView; both fields stay null if GetView is called before
        /// Initialize, and the null values are then passed on to the editor.
        /// </summary>
        TaskHost _taskHost;
        System.IServiceProvider _serviceProvider;
        

        #endregion

        #region Constructors

         public HadoopWebHDFSTaskInterface ()
		{
		}

         /// <summary>
         /// Provides UI_Interface an access to the TaskHost and ServiceProvider objects
         /// </summary>
         /// <param name="taskHost"></param>
         /// <param name="serviceProvider"></param>
         public void Initialize(TaskHost taskHost, IServiceProvider serviceProvider)
         {
             _taskHost = taskHost;
             _serviceProvider = serviceProvider;  
         }

        #endregion

        #region Methods

        /// <summary>
        /// Passes the instance of the User Interface into SSIS's designer task 
        /// </summary>
        public ContainerControl GetView()
        {

            // The task host and service provider go in through the constructor and are then
            // assigned again through the editor's properties, so both routes receive the same
            // objects.
            HadoopWebHDFSTaskEditor editor = new HadoopWebHDFSTaskEditor(_taskHost, _serviceProvider);
            editor.TaskHost = _taskHost;
            editor.ServiceProvider = _serviceProvider;
            return editor;

        }


        /// <summary>
        /// Will be fired when the package is deleted from the screen.
        /// </summary>
        /// <param name="parentWindow"></param>
        public void Delete(
          IWin32Window parentWindow)
        {

        }


        /// <summary>
        /// Creating the task needs no setup here, so this and Delete leave the task host untouched.
        /// </summary>
        public void New(
        IWin32Window parentWindow)
        {
            // do nothing
        }

        #endregion
       

    }
}
