// Stands in for FirebaseAdmin.AppOptions of the Firebase Admin SDK.
using Google.Apis.Auth.OAuth2;

namespace FirebaseAdmin;

public sealed class AppOptions
{
    public GoogleCredential Credential { get; set; }

    public string ProjectId { get; set; }
}
