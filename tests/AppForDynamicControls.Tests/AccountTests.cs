/*
 * Drives the site's account pages end to end: registering, logging in, changing a password and the
 * redirects between them. Each test makes new user names from a GUID, so names from earlier runs
 * do not clash. Every helper starts a new Browser, so each register or log-in begins with an empty
 * cookie jar. Register and LogIn open the page, then Submit fills fields by the end of their names
 * and clicks the submit button; returnUrl is appended as a raw query string.
 */
using System;
using Xunit;

namespace AppForDynamicControls.Tests
{
    /// <summary>
    /// Shares the one running site from the Site fixture with the other classes in this collection,
    /// which xUnit does not run in parallel with each other.
    /// </summary>
    [Collection("site")]
    public class AccountTests
    {
        const string Password = "Passw0rd!";

        static string NewUserName()
        {
            // The N format gives 32 hex digits with no dashes; keeping 12 makes a name of "user"
            // plus 12 characters, 16 in all.
            return "user" + Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        static Browser Register(string user, string returnUrl = "")
        {
            // The e-mail is new on each call as well, so only the user name can repeat between
            // registrations.
            return new Browser().Get("/Account/Register.aspx" + returnUrl)
                .Submit("$UserName", user, "$Password", Password, "$ConfirmPassword", Password, "$Email", Guid.NewGuid().ToString("N") + "@example.com");
        }

        static Browser LogIn(string user, string password, string returnUrl = "")
        {
            return new Browser().Get("/Account/Login.aspx" + returnUrl).Submit("$UserName", user, "$Password", password);
        }

        [Fact]
        public void RegisterCreatesTheUserLogsInAndGoesToTheDefaultPage()
        {
            Browser browser = Register(NewUserName());

            Assert.Equal("/", browser.Path);
            Assert.Contains("id=\"ctl00_MainContent_lstTables\"", browser.Html);
            // Reaching ChangePassword itself shows the registration signed the user in, since an
            // anonymous visitor is sent to Login instead (see the last test).
            Assert.Equal("/Account/ChangePassword.aspx", browser.Get("/Account/ChangePassword.aspx").Path);
        }

        [Fact]
        public void RegisterGoesToTheReturnUrlAndRefusesATakenName()
        {
            string user = NewUserName();
            Assert.Equal("/About.aspx", Register(user, "?ReturnUrl=%2fAbout.aspx").Path);

            // A return address on another site is not followed: the user goes to the default page.
            Assert.Equal(Site.Address + "/", Register(NewUserName(), "?ReturnUrl=http%3a%2f%2flocalhost%3a8080%2fAbout.aspx").Response.RequestMessage.RequestUri.ToString());

            // A second registration under the same name stays on Register and shows the error
            // text.
            Browser again = Register(user);
            Assert.Equal("/Account/Register.aspx", again.Path);
            Assert.Contains("Please enter a different user name.", again.Html);
        }

        [Fact]
        public void LogInWithTheRightPasswordOnlyAndOfferRegisteringWithTheReturnUrl()
        {
            string user = NewUserName();
            Register(user);

            // A wrong password keeps the visitor on Login, and the page's Register link carries
            // the same ReturnUrl on.
            Browser wrong = LogIn(user, "Wrong!pass1", "?ReturnUrl=%2fAbout.aspx");
            Assert.Contains("Your login attempt was not successful.", wrong.Html);
            Assert.Contains("href=\"Register.aspx?ReturnUrl=%2fAbout.aspx\"", wrong.Html);

            Assert.Equal("/About.aspx", LogIn(user, Password, "?ReturnUrl=%2fAbout.aspx").Path);
        }

        [Fact]
        public void ChangePasswordReplacesTheOldPassword()
        {
            string user = NewUserName();
            // Two posts reach the success page: the first Submit sends the fields, and the second
            // clicks the submit button of the page that comes back.
            Browser browser = Register(user).Get("/Account/ChangePassword.aspx")
                .Submit("$CurrentPassword", Password, "$NewPassword", "N3wPassw0rd!", "$ConfirmNewPassword", "N3wPassw0rd!")
                .Submit();
            Assert.Equal("/Account/ChangePasswordSuccess.aspx", browser.Path);

            // The old password now leaves the visitor on Login; the new one logs in and, with no
            // ReturnUrl given, lands on /_Default.aspx.
            Assert.Equal("/Account/Login.aspx", LogIn(user, Password).Path);
            Assert.Equal("/_Default.aspx", LogIn(user, "N3wPassw0rd!").Path);
        }

        [Fact]
        public void ChangePasswordSendsAnAnonymousVisitorToLogIn()
        {
            Browser browser = new Browser().Get("/Account/ChangePassword.aspx");

            // Path includes the query, so this also checks the encoded ReturnUrl pointing back at
            // the page that was asked for.
            Assert.Equal("/Account/Login.aspx?ReturnUrl=%2fAccount%2fChangePassword.aspx", browser.Path);
        }
    }
}
