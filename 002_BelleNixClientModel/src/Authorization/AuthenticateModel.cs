/*
 * Plain data carrier for a login request: the username and password plus Outlook and VSTO version
 * strings.
 */
namespace BelleNix.Client.Model.Authorization
{
    public class AuthenticateModel
    {
        public string Username { get; set; }
        public string Password { get; set; }

        public string OutlookVersion { get; set; }
        public string OutlookVstoVersion { get; set; }
    }
}
