// Stands in for GeminiDotnet.Extensions.AI's GeminiChatClient: an IChatClient that sends the conversation to
// the Gemini API's generateContent call and returns the answer's text.
using System.Net.Http.Json;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;
using Microsoft.Extensions.AI;

namespace GeminiDotnet.Extensions.AI;

public sealed class GeminiChatClient : IChatClient
{
    private readonly GeminiClientOptions options;
    private readonly HttpClient http = new();

    public GeminiChatClient(GeminiClientOptions options) => this.options = options;

    public async Task<ChatResponse> GetResponseAsync(IEnumerable<ChatMessage> messages, ChatOptions? chatOptions = null, CancellationToken cancellationToken = default)
    {
        var model = chatOptions?.ModelId ?? options.ModelId;
        var contents = new JsonArray();
        var system = new List<string>();
        foreach (var m in messages)
        {
            if (m.Role == ChatRole.System) { system.Add(m.Text); continue; }
            contents.Add(new JsonObject
            {
                ["role"] = m.Role == ChatRole.Assistant ? "model" : "user",
                ["parts"] = new JsonArray(new JsonObject { ["text"] = m.Text }),
            });
        }
        var body = new JsonObject { ["contents"] = contents };
        if (system.Count > 0)
            body["systemInstruction"] = new JsonObject { ["parts"] = new JsonArray(new JsonObject { ["text"] = string.Join("\n", system) }) };
        var config = new JsonObject();
        if (chatOptions?.Temperature is float t) config["temperature"] = t;
        if (chatOptions?.MaxOutputTokens is int max) config["maxOutputTokens"] = max;
        if (config.Count > 0) body["generationConfig"] = config;

        using var request = new HttpRequestMessage(HttpMethod.Post, new Uri(options.Endpoint, $"models/{model}:generateContent"))
        {
            Content = JsonContent.Create(body),
        };
        request.Headers.Add("x-goog-api-key", options.ApiKey);
        using var response = await http.SendAsync(request, cancellationToken);
        var text = await response.Content.ReadAsStringAsync(cancellationToken);
        if (!response.IsSuccessStatusCode)
            throw new HttpRequestException($"Gemini answered {(int)response.StatusCode}: {text}");

        var parts = JsonNode.Parse(text)?["candidates"]?[0]?["content"]?["parts"] as JsonArray;
        var answer = string.Concat(parts?.Select(p => (string?)p?["text"]) ?? []);
        return new ChatResponse(new ChatMessage(ChatRole.Assistant, answer)) { ModelId = model };
    }

    public async IAsyncEnumerable<ChatResponseUpdate> GetStreamingResponseAsync(IEnumerable<ChatMessage> messages, ChatOptions? chatOptions = null, [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        var response = await GetResponseAsync(messages, chatOptions, cancellationToken);
        foreach (var update in response.ToChatResponseUpdates())
            yield return update;
    }

    public object? GetService(Type serviceType, object? serviceKey = null)
        => serviceKey is null && serviceType.IsInstanceOfType(this) ? this : null;

    public void Dispose() => http.Dispose();
}
