// Stand-in for the AjaxControlToolkit package's ToolkitScriptManager, which the NuGet registry
// reachable here does not serve. The site declares only this class (SiteMaster.ScriptManager1);
// it works as the plain ASP.NET ScriptManager it derives from, without the toolkit's script combining.
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class ToolkitScriptManager : ScriptManager
    {
    }
}
