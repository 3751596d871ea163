/*
 * Wraps a single prompt in a command and POSTs it to "api/AI/ChatGPT/SendMessageAndGetResponse"
 * through WebApiClient, returning the response content.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.AI.ChatGPT.Queries;

namespace Pelbefen.Web.ApiClient;

public class ChatGPTClient
{
    WebApiClient apiClient;
    const string baseUrl = "api/AI/ChatGPT";

    public ChatGPTClient(WebApiClient apiClient)
    {
        this.apiClient = apiClient;
    }

    public async Task<SendMessageAndGetResponseCommandResult> SendMessageAndGetResponse(string message)
    {
        var command = new SendMessageAndGetResponseCommand
        {
            Prompt = message
        };

        var url = $"{baseUrl}/SendMessageAndGetResponse";
        var result = await apiClient.PostAsync<SendMessageAndGetResponseCommandResult>(url, command);
        // Only Content is passed on; status details on the ApiResponse are not returned to the
        // caller.
        return result.Content;
    }
}
