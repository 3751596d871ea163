/*
 * Sends a text message to a Google Chat space and then makes sure a person and a set of groups are
 * members of it. When no space name is given, it first creates a space with the recipient as its
 * member. It uses the OAuth credential from the base class's GetCredentials to build a
 * HangoutsChatService, which every call in the method then shares. Only a newly created space is
 * returned; when an existing space name is passed, the result is null.
 */
namespace Pelbefen.ExternalCommunication.GoogleApi;

using Google;
using Google.Apis.HangoutsChat.v1;
using Google.Apis.HangoutsChat.v1.Data;
using Google.Apis.Services;
using Pelbefen.Shared;
using Pelbefen.Shared.Credentials;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

/// <summary>
/// Service for interacting with Google Chat API.
/// </summary>
public class GoogleChatService: GoogleService {
    public GoogleChatService(GoogleOAuthCredentialData credentials) : base(credentials) {
    }


    /// <summary>
    /// Sends a message to a Google Chat space.
    /// </summary>
    /// <param name="requestId">A unique identifier for the request to ensure idempotency.</param>
    /// <param name="spaceDisplayName">The display name of the space.</param>
    /// <param name="message">The message text to send.</param>
    /// <param name="recipientEmail">The email address of the recipient.</param>
    /// <param name="recipientGroupEmails">A comma-separated list of group email addresses to include as members.</param>
    /// <returns>A <see cref="Task"/> representing the asynchronous operation.</returns>
    public async Task<Space> SendMessageAsync(string requestId,
                                              string spaceDisplayName,
                                              string message,
                                              string recipientEmail,
                                              string recipientGroupEmails,
                                              string? spaceName = null,
                                              GoogleChatSpaceType? spaceType = null) {
        var credentials = GetCredentials();
        Space? newSpaceResponse = null;
        if (credentials != null) {
            // A null group list leaves recipientGroups null, so the group step is skipped; the
            // split drops empty entries such as the one between ",,", but not blank ones, which
            // the loop skips later.
            var recipientGroups = recipientGroupEmails?.Split(",", StringSplitOptions.RemoveEmptyEntries);
            // Create Google Chat service
            var hangoutsChatService = new HangoutsChatService(new BaseClientService.Initializer {
                HttpClientInitializer = credentials,
                ApplicationName = "Google Chat API Example"
            });
            // This runs only when no space name is given; the created space's Name then feeds
            // every later call.
            if (string.IsNullOrWhiteSpace(spaceName)) {
                var setupSpaceRequest = new SetUpSpaceRequest {
                    RequestId = requestId,
                    Memberships = new List<Membership> {
                    new() {
                        Member = new User {
                            Name = $"users/{recipientEmail}",
                            Type = "HUMAN",
                        },
                    },
                },
                    Space = new Space {
                        Threaded = true,
                        DisplayName = spaceDisplayName,
                        SpaceType = "SPACE",
                        SingleUserBotDm = false,
                        // COLLABORATION_SPACE or ANNOUNCEMENT_SPACE
                        PredefinedPermissionSettings = spaceType == GoogleChatSpaceType.Announcements ? "ANNOUNCEMENT_SPACE" : "COLLABORATION_SPACE"
                    }
                };
                var setupSpaceResponse = await hangoutsChatService.Spaces.Setup(setupSpaceRequest).ExecuteAsync();
                // This is the only place a non-null return value is set.
                newSpaceResponse = setupSpaceResponse;
                spaceName = newSpaceResponse.Name;
            }

            // --- Step 1: Send the message ---
            var messageToSend = new Message {
                Text = message,
            };
            // Ensure consistent "spaces/xyz" format
            if(!spaceName.Contains("spaces/")) {                
                // For example, "AAA" becomes "spaces/AAA", while "spaces/AAA" is left as is, so
                // the member paths below are always built under a "spaces/" prefix.
                spaceName = $"spaces/{spaceName}";
            }
            // The message is posted before any membership is checked, so a recipient who is
            // missing from an existing space is added only after the message is already there.
            await hangoutsChatService.Spaces.Messages.Create(messageToSend, spaceName).ExecuteAsync();
            bool memberFoundInSpace = false;
            // --- Step 2: Make sure the recipient is a member of the space ---
            if (!string.IsNullOrWhiteSpace(recipientEmail)) {
                try {
                    // A Forbidden response is taken to mean "not a member" and leads to an add.
                    // Any other API error propagates and stops the method.
                    var membership = await hangoutsChatService.Spaces.Members.Get($"{spaceName}/members/{recipientEmail}").ExecuteAsync();
                    // A membership that comes back with state NOT_A_MEMBER still counts as absent.
                    if (membership != null && membership.State != "NOT_A_MEMBER") { memberFoundInSpace = true; }
                } catch (GoogleApiException ex) when (ex.HttpStatusCode == HttpStatusCode.Forbidden) {                    
                }
                if (!memberFoundInSpace) {
                    var addMemberRequest = new Membership {
                        Member = new User {
                            Name = $"users/{recipientEmail}",
                            Type = "HUMAN",
                        },
                    };
                    await hangoutsChatService.Spaces.Members.Create(addMemberRequest, spaceName).ExecuteAsync();
                }
            }
            // Add multiple groups if they are not inside the space yet
            if (recipientGroups != null) {
                foreach (var recipientGroup  in recipientGroups) {
                    if (string.IsNullOrWhiteSpace(recipientGroup)) continue;
                    try {
                        // Groups follow the same rule as the recipient: a group already present is
                        // skipped with continue, and a Forbidden lookup falls through to an add.
                        var membership = await hangoutsChatService.Spaces.Members.Get($"{spaceName}/members/{recipientGroup}").ExecuteAsync();
                        if (membership != null && membership.State != "NOT_A_MEMBER") continue;
                    } catch (GoogleApiException ex) when (ex.HttpStatusCode == HttpStatusCode.Forbidden) {
                    }
                    var addMemberRequest = new Membership {
                        GroupMember = new Group {
                            Name = $"groups/{recipientGroup}",
                        },
                    };
                    await hangoutsChatService.Spaces.Members.Create(addMemberRequest, spaceName).ExecuteAsync();
                }
            }
            // When a space name was passed in, newSpaceResponse is still null here, so null is
            // returned even though the message was sent.
            return newSpaceResponse!;
        }
        // This is reached only when GetCredentials returns null; no API call is made in that case.
        return null;
    }
}
