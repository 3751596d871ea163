/*
 * Wraps an IChatClient so callers can send text and get back the reply's text. ConfigureAsync
 * reads the provider, model, endpoint and key from stored configuration, builds a client through
 * LLMFactory, and returns a service around it. Use SendMessageAndGetResponse for a single prompt,
 * or SendAsync to send a whole conversation with cancellation.
 */
using Microsoft.Extensions.AI;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared.AI;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.AI;

public class PelbefenAIService {
    private readonly IChatClient _client;

    public PelbefenAIService(IChatClient client) { _client = client; }

    public static async Task<PelbefenAIService> ConfigureAsync(DAOContext context)
    {
        // The key is read from the "ChatGPTApiKey" setting whichever provider is selected.
        var apiKey = await context.Configuration.GetValueByKey("ChatGPTApiKey");
        var provider = await context.Configuration.GetValueByKey("PelbefenAI_Provider");
        var model = await context.Configuration.GetValueByKey("PelbefenAI_Model");
        var endpoint = await context.Configuration.GetValueByKey("PelbefenAI_Endpoint");
        return new PelbefenAIService(new LLMFactory(c =>
        {
            c.APIKey = apiKey;
            // Enum.Parse is case-sensitive and throws when the stored value is not an LLMProvider
            // member name. Configuration therefore fails before any client is built.
            c.Provider = Enum.Parse<LLMProvider>(provider);
            c.Model = model;
            c.Endpoint = endpoint;
        }).Build());
    }

    public async Task<string> SendMessageAndGetResponse(string message, float temperature = 0.5f)
    {
        var options = new ChatOptions();

        var response = await _client.GetResponseAsync(message, options);
        return response.Text;
    }

    /// <summary>
    /// Sends the full message list in order, so earlier turns act as context, and returns only the
    /// reply text.
    /// </summary>
    public async Task<string> SendAsync(IList<ChatMessage> history, CancellationToken ct = default)
        => (await _client.GetResponseAsync(history, new ChatOptions(), cancellationToken: ct)).Text;
}
