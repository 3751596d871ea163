/*
 * Creates the two named Firebase apps used for messaging, one per project. Each takes credentials
 * read as JSON from FirebaseOptions, scoped to Firebase messaging. Initialize must run once before
 * FCMSender is used, because FirebaseApp.Create rejects a second app with a name that already
 * exists.
 */
using FirebaseAdmin;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Http;
using System.Runtime.Intrinsics.Arm;

namespace Pelbefen.BusinessLogic.Tools.Firebase
{
    public static class FirebaseInitializer
    {
        /// <summary>
        /// <br>
        /// Id Projektu:
        /// <br>
        /// agent-app-project-id
        /// </br>
        /// </br>
        /// </summary>
        public static FirebaseApp ProjectAgentApp { get; private set; }

		/// <summary>
		/// <br>
		/// Id Projektu:
		/// <br>
		/// service-desk-app-project-id
		/// </br>
		/// </br>
		/// </summary>
		public static FirebaseApp ProjectServiceDeskApp { get; private set; }

		public static void Initialize()
        {
            // Giving each app a distinct name passed to Create lets both apps coexist in one
            // process.
            AppOptions firebaseAgentAppOptions = new()
            {
                Credential = GoogleCredential.FromJson(FirebaseOptions.GetFirebaseAgentAppConfig()).CreateScoped("https://www.googleapis.com/auth/firebase.messaging"),
                ProjectId = "agent-app-project-id"
            };
            ProjectAgentApp = FirebaseApp.Create(firebaseAgentAppOptions, "ProjectAgentApp");
            AppOptions firebaseOptions = new()
            {
                Credential = GoogleCredential.FromJson(FirebaseOptions.GetFirebaseServiceDeskAppConfig()).CreateScoped("https://www.googleapis.com/auth/firebase.messaging"),
                ProjectId = "service-desk-app-project-id"
            };
            // Both properties stay null until the matching Create succeeds. A failure in the first
            // Create leaves the service desk app unset.
            ProjectServiceDeskApp = FirebaseApp.Create(firebaseOptions, "ProjectServiceDeskApp");
        }
    }
}
