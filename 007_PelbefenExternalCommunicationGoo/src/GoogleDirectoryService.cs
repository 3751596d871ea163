namespace Pelbefen.ExternalCommunication.GoogleApi;

using Google.Apis.Admin.Directory.directory_v1;
using Google.Apis.Admin.Directory.directory_v1.Data;
using Google.Apis.Services;
using Pelbefen.Shared.Credentials;
using System.Collections.Generic;
using System.Threading.Tasks;
using static Google.Apis.Admin.Directory.directory_v1.OrgunitsResource.ListRequest;

/// <summary>
/// Service for interacting with Google Directory API.
/// </summary>
public class GoogleDirectoryService : GoogleService {


    public GoogleDirectoryService(GoogleOAuthCredentialData credentials) : base(credentials) {
    }

    /// <summary>
    /// Gets the list of users from the Google Directory.
    /// </summary>
    /// <returns>The list of users, or null if credentials are not found.</returns>
    public async Task<List<User>> GetUsers() {
        var credentials = GetCredentials();
        if (credentials != null) {
            // Create Directory service
            var dirService = new DirectoryService(new BaseClientService.Initializer {
                HttpClientInitializer = credentials,
                ApplicationName = "Google Chat API Example"
            });
            var users = new List<User>();
            string? pageToken = null;
            do {
                var listRequest = dirService.Users.List();
                listRequest.Customer = "my_customer";
                // Each request asks for at most 2 users, so a domain with 10 users needs 5 round
                // trips. The loop stops only when NextPageToken comes back null.
                listRequest.MaxResults = 2;
                listRequest.PageToken = pageToken;
                var userResponse = await listRequest.ExecuteAsync();
                pageToken = userResponse.NextPageToken;
                // A page may carry no users list; a null page contributes nothing.
                users.AddRange(userResponse.UsersValue ?? new List<User>());
            } while (pageToken != null);
            // Users appear in page order, with no de-duplication across pages.
            return users;
        }
        return null;
    }

    /// <summary>
    /// Retrieves a complete flat list of all organizational units (OrgUnits) 
    /// in the domain by recursively traversing the tree structure.
    /// </summary>
    /// <returns>A list of all OrgUnit objects.</returns>
    public async Task<List<OrgUnit>> GetOrgUnitsRecursive() {
        var credentials = GetCredentials();
        if (credentials != null) {
            // Create Directory service
            var dirService = new DirectoryService(new BaseClientService.Initializer {
                HttpClientInitializer = credentials,
                ApplicationName = "Google Chat API Example"
            });
            var orgUnits = new List<OrgUnit>();

            // Execution starts at the absolute root of the domain
            await GetChildrenRecursively("/", orgUnits);

            // The root "/" itself is never added, only its descendants.
            return orgUnits;

            // Recursive helper that fetches direct child org units of a given parent
            // and inspects them for further nested children.
            async Task GetChildrenRecursively(string parentOrgPath, List<OrgUnit> collected) {
                // Retrieve the collection of immediate subsidiaries
                var listRequest = dirService.Orgunits.List("my_customer");
                // CHILDREN returns only direct children, so deeper levels come from recursing on
                // each child's path.
                listRequest.Type = TypeEnum.CHILDREN;
                listRequest.OrgUnitPath = parentOrgPath;

                var childUnits = await listRequest.ExecuteAsync();

                // A leaf unit returns no list, which ends that branch of the recursion.
                if (childUnits.OrganizationUnits != null) {
                    // Depth-first pre-order: each parent is added before its descendants, and
                    // there is one API call per unit visited.
                    foreach (var child in childUnits.OrganizationUnits) {
                        // Register this node in our complete flat list
                        collected.Add(child);

                        // Dive deeper into this child's path to find grandchildren
                        await GetChildrenRecursively(child.OrgUnitPath, collected);
                    }
                }
            }
        }
        return null;
    }
}
