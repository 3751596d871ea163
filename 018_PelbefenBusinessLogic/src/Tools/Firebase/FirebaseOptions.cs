namespace Pelbefen.BusinessLogic.Tools.Firebase
{
    /// <summary>
    /// Service-account JSON of the two Firebase projects used for push notifications. Each is read
    /// from an environment variable (PELBEFEN_FIREBASE_AGENT_APP_CONFIG,
    /// PELBEFEN_FIREBASE_SERVICE_DESK_APP_CONFIG) or from a file beside the program
    /// (firebase-agent-app.json, firebase-service-desk-app.json). Without either, a credential that
    /// authenticates nowhere is returned, so the push stand-in starts and notifications stay
    /// undelivered.
    /// </summary>
    public static class FirebaseOptions
    {
        private const string UnconfiguredCredential =
            "{\"type\":\"authorized_user\",\"client_id\":\"unconfigured\",\"client_secret\":\"unconfigured\",\"refresh_token\":\"unconfigured\"}";

        public static string GetFirebaseAgentAppConfig()
        {
            return Read("PELBEFEN_FIREBASE_AGENT_APP_CONFIG", "firebase-agent-app.json");
        }

        public static string GetFirebaseServiceDeskAppConfig()
        {
            return Read("PELBEFEN_FIREBASE_SERVICE_DESK_APP_CONFIG", "firebase-service-desk-app.json");
        }

        private static string Read(string environmentVariable, string fileName)
        {
            string json = Environment.GetEnvironmentVariable(environmentVariable);
            if (!string.IsNullOrWhiteSpace(json))
            {
                return json;
            }

            string path = Path.Combine(AppContext.BaseDirectory, fileName);
            return File.Exists(path) ? File.ReadAllText(path) : UnconfiguredCredential;
        }
    }
}
