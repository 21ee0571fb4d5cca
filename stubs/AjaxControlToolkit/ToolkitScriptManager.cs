// Stand-in for the AjaxControlToolkit script manager: the plain ASP.NET AJAX ScriptManager.
using System.Web.UI;

namespace AjaxControlToolkit
{
    public class ToolkitScriptManager : ScriptManager
    {
    }
}
