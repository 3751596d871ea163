/*
 * Sends a Teams message from the signed-in user to one recipient. It looks up both users, creates
 * a one-on-one chat with both as owners, rewrites inline image references when the body is HTML,
 * and posts the message and any hosted content into that chat.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Graph.Models;
using Pelbefen.Shared.Credentials;

namespace Pelbefen.ExternalCommunication.MicrosoftGraph
{
    public class MicrosoftTeamsService : MicrosoftGraphService
    {
        public MicrosoftTeamsService(MicrosoftOAuthCredentialData credentials) : base(credentials) { }

        public async Task SendMessageAsync(string message, string recipientEmail, bool isHtml, List<ChatMessageHostedContent> hostedContent)
        {
            var graphClient = await GetGraphClientAsync();
            var me = await graphClient.Me.GetAsync();
            var recipient = await graphClient.Users[recipientEmail].GetAsync();
            if (recipient == null)
            {
                throw new System.Exception($"User {recipientEmail} not found in Microsoft Graph");
            }
            // 1. Create a chat with the recipient
            var chat = new Chat
            {
                ChatType = ChatType.OneOnOne,
                Members = new List<ConversationMember>
            {
                new AadUserConversationMember
                {
                    Roles = new List<string> { "owner" },
                    AdditionalData = new Dictionary<string, object>
                    {
                        { "user@odata.bind", $"https://graph.microsoft.com/v1.0/users('{me.Id}')" }
                    }
                },
                new AadUserConversationMember
                {
                    Roles = new List<string> { "owner" },
                    AdditionalData = new Dictionary<string, object>
                    {
                        { "user@odata.bind", $"https://graph.microsoft.com/v1.0/users('{recipient.Id}')" }
                    }
                }
            }
            };

            var createdChat = await graphClient.Chats.PostAsync(chat);

            if (isHtml && hostedContent.Any())
            {
                foreach (var content in hostedContent)
                {
                    // Rewrites cid references to the chat's hosted-content path; for a content Id
                    // of 1, "cid:1" in the body becomes "../hostedContents/1/$value", which points
                    // at the copy uploaded with this message.
                    message = message.Replace("cid:" + content.Id, "../hostedContents/" + content.Id + "/$value");
                }
            }

            // 2. Send a message to the chat
            var chatMessage = new ChatMessage
            {
                Body = new ItemBody
                {
                    ContentType = isHtml ? BodyType.Html : BodyType.Text,
                    Content = message
                },
            };
            // Hosted content is attached only to HTML bodies; a plain-text message carries none,
            // even if the list has items.
            if (isHtml)
            {
                chatMessage.HostedContents = hostedContent;
            }

            // Posting needs the Id of the chat created above, so the chat must exist before the
            // message is sent.
            await graphClient.Chats[createdChat.Id].Messages.PostAsync(chatMessage);
        }
    }
}
