/*
 * Holds a snapshot of the signed-in user. The constructor copies the agent's service description,
 * connection and UserInfo, and reads the profile fields once from UserInfo. Later changes to the
 * agent or to UserInfo do not update these values.
 */
using LorriTo.Accomplice.RESTAgent.Security;
using LorriTo.Accomplice.Security;
using System.Linq;
using DocuWare.Platform.ServerClient;

namespace LorriTo.Accomplice.RESTAgent.Security
{
    /// <summary>
    /// Produced from DocuWare.Platform.Server.Rest.Model.User
    ///     <see cref="!: https://developer.docuware.com/rest/rest-api/docuware-platform/schemas/user.html"/>
    /// </summary>
    internal class authenticateduser : TraceableBase, IAuthenticatedUser, IRestConnected
    {
        private UserInfo docuwareuser;
        private Credential Credentials;

        public authenticateduser(Credential credentials, IRestConnected agent)
        {
            Credentials = credentials;
            ServiceDescription = agent.ServiceDescription;
            ServiceConnection = agent.ServiceConnection;
            UserInfo = agent.UserInfo;
            // The organization id is taken from the first entry of the connection's organization
            // array, or is an empty string when the array is empty.
            Organization = agent.ServiceConnection.Organizations.Length != 0
                ? agent.ServiceConnection.Organizations[0].Id
                : "";
            // Without UserInfo, the profile properties keep their defaults: null strings and false
            // for IsOutOfOffice.
            if (UserInfo != null)
            {
                DBName = UserInfo.User.DBName;
                Name = UserInfo.User.Name;
                DefaultWebBasket = UserInfo.User.DefaultWebBasket;
                Email = UserInfo.User.EMail;
                IsOutOfOffice = UserInfo.User.OutOfOffice.IsOutOfOffice;
                PasswordExpireNotification = UserInfo.LoginInfo.PasswordExpireNotification;
                // Stored as the license value's string form.
                BookedLicense = UserInfo.LoginInfo.BookedLicense.ToString();
            }
        }

        public bool IsAdministrator { get; private set; }
        public string DBName { get; private set; }
        public string Name { get; private set; }
        public string Organization { get; private set; }
        public string DefaultWebBasket { get; private set; }
        public string Email { get; private set; }
        public bool IsOutOfOffice { get; private set; }
        public string PasswordExpireNotification { get; private set; }
        public string BookedLicense { get; private set; }


        public ServiceDescription ServiceDescription { get; set; }
        public ServiceConnection ServiceConnection { get; set; }
        public UserInfo UserInfo { get; set; }
    }
}
