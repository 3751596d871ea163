using Flurl;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;

using System;

using System.Threading.Tasks;

namespace Pelbefen.Web.ApiClient;

/// <summary>
/// Provides methods for sending and receiving chat messages over remote agent conversations.
/// </summary>
/// <remarks>AgentChatClient enables communication between agents and a central service by exposing
/// asynchronous methods to send outbound messages and receive incoming messages. All communication is
/// performed via HTTP requests to the API endpoint.</remarks>
public class AgentChatClient(WebApiClient client)
{
    /// <summary>
    /// Keeps the constructor parameter in a readonly field for use by both methods.
    /// </summary>
    private readonly WebApiClient client = client;
    private readonly string baseAddress = $"api/AgentsInventory/AgentChat";

    /// <summary>
    /// Sends a chat message to a specified conversation via the remote agent chat API.
    /// </summary>
    /// <param name="agentId">The unique identifier of the agent that receives the message.</param>
    /// <param name="conversationId">The unique identifier of the conversation to which the message will be sent.</param>
    /// <param name="recipient">The recipient of the message.</param>
    /// <param name="text">The text content of the message to send.</param>
    /// <returns>A task that represents the asynchronous send operation. The task result contains an ApiResponse indicating
    /// whether the message was successfully sent.</returns>
    public Task<ApiResponse> Send(Guid agentId, Guid conversationId, string recipient, string text)
    {
        var dto = new RemoteChatMessageRequestDto()
        {
            Recipient = recipient,
            ConversationId = conversationId,
            Text = text
        };
        // agentId goes in the query string, while the recipient, conversation and text go in the
        // posted body.
        return client.PostAsync((baseAddress + "/Send").SetQueryParam("agentId", agentId), dto);
    }

    /// <summary>
    /// Asynchronously posts a received chat message for the specified conversation.
    /// </summary>
    /// <param name="conversationId">The unique identifier of the conversation the message belongs to.</param>
    /// <param name="text">The text content of the message.</param>
    /// <param name="authorName">The display name of the message author.</param>
    /// <returns>A task that represents the asynchronous operation. The task result contains an ApiResponse indicating
    /// the outcome of the request.</returns>
    public Task<ApiResponse> Receive(Guid conversationId, string text, string authorName)
    {
        // SentAt is stamped in UTC on this side when the message is posted, not taken from the
        // caller.
        var dto = new RemoteChatMessageDto()
        {
            ConversationId = conversationId,
            Text = text,
            AuthorName = authorName,
            SentAt = DateTime.UtcNow
        };
        // Unlike Send, this request has no agent id and goes only to the "/Receive" route.
        return client.PostAsync(baseAddress + "/Receive", dto);
    }
}
