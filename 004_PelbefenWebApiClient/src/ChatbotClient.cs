/*
 * Posts a caller-built command to "api/AI/Chatbot/PostMessage" and returns the whole ApiResponse
 * task unawaited, leaving status and content to the caller.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.AI.Chatbot.Queries;

namespace Pelbefen.Web.ApiClient;

public class ChatbotClient
{
    WebApiClient apiClient;
    const string baseUrl = "api/AI/Chatbot";

    public ChatbotClient(WebApiClient apiClient)
    {
        this.apiClient = apiClient;
    }

    public Task<ApiResponse<PostMessageCommandResultDto>> PostMessage(PostMessageCommand command)
    {
        var url = $"{baseUrl}/PostMessage";
        return apiClient.PostAsync<PostMessageCommandResultDto>(url, command);
    }
}
