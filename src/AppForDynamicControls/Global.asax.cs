/*
 * Declares the application class; its handlers for application start, end and error and for
 * session start and end are all empty, so none of these events does any work here.
 */
using System;
using System.Web;
using System.Web.Routing;
using System.Web.Security;
using System.Web.UI;


namespace AppForDynamicControls
{
    public class Global : HttpApplication
    {
        void Application_Start(object sender, EventArgs e)
        {

        }

        void Application_End(object sender, EventArgs e)
        {
        }

        void Application_Error(object sender, EventArgs e)
        {
        }

        void Session_Start(object sender, EventArgs e)
        {
        }

        void Session_End(object sender, EventArgs e)
        {
        }
    }
}
