/*
 * Creates an account through the RegisterUser wizard, signs the new user in with a non-persistent
 * forms cookie, then redirects to the ReturnUrl only if it stays on this site, else to the site
 * root. Page_Load copies ReturnUrl into the wizard on every request, so RegisterUser_CreatedUser
 * can read it back after the postback.
 */
using System;
using System.Web.Security;

namespace AppForDynamicControls.Account
{
    public partial class Register : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            RegisterUser.ContinueDestinationPageUrl = Request.QueryString["ReturnUrl"];
        }

        protected void RegisterUser_CreatedUser(object sender, EventArgs e)
        {
            FormsAuthentication.SetAuthCookie(RegisterUser.UserName, false /* createPersistentCookie */);

            string continueUrl = RegisterUser.ContinueDestinationPageUrl;
            if (String.IsNullOrEmpty(continueUrl) || !IsLocalUrl(continueUrl))
            {
                continueUrl = "~/";
            }
            Response.Redirect(continueUrl);
        }

        // A return address of this site: "~/..." or "/...", but not "//host" or "/\host", which browsers read as another site.
        private static bool IsLocalUrl(string url)
        {
            return url.StartsWith("~/") || (url.StartsWith("/") && !url.StartsWith("//") && !url.StartsWith("/\\"));
        }
    }
}
