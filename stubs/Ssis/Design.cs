// Stand-in for the SSIS designer (Microsoft.SqlServer.Dts.Runtime.Design and Microsoft.SqlServer.Dts.Design),
// the host program that opens the tasks' editors. Only what the editors implement or import is here.
using System;
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;

namespace Microsoft.SqlServer.Dts.Runtime.Design
{
    /// <summary>A task's editor as the designer drives it: Initialize, New for a new task, GetView.</summary>
    public interface IDtsTaskUI
    {
        void Initialize(TaskHost taskHost, IServiceProvider serviceProvider);
        ContainerControl GetView();
        void Delete(IWin32Window parentWindow);
        void New(IWin32Window parentWindow);
    }
}

namespace Microsoft.SqlServer.Dts.Design
{
    /// <summary>Two editor files import this namespace and call nothing in it; this marks that it exists.</summary>
    internal static class NamespaceMarker
    {
    }
}
