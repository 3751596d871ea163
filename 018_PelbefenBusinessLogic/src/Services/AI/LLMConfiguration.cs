/*
 * Turns a set of connection settings into a Microsoft.Extensions.AI IChatClient for one of four
 * providers. LLMFactory creates a fresh LLMConfiguration, lets the caller fill it through a
 * delegate, and Build then switches on Provider to construct the matching SDK client. Each branch
 * falls back to a built-in model name when Model is null. Local reuses the OpenAI chat client
 * pointed at a custom endpoint, and any other Provider value throws NotSupportedException.
 */
using Anthropic;
using GeminiDotnet;
using GeminiDotnet.Extensions.AI;
using Microsoft.Extensions.AI;
using Microsoft.Extensions.Configuration;
using OpenAI;
using OpenAI.Chat;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared.AI;
using Pelbefen.Utilities;
using System;

namespace Pelbefen.BusinessLogic.Services.AI;

public class LLMConfiguration
{
    public bool APIEnabled { get; set; } = false;
    public bool AgentOnly { get; set; }
    public LLMProvider Provider { get; set; }
    public string? APIKey { get; set; }
    public string? Endpoint { get; set; }
    public string? Model { get; set; }
}

public class LLMFactory
{
    private readonly LLMConfiguration _config;

    public LLMFactory(Action<LLMConfiguration> configure)
    {
        _config = new LLMConfiguration();
        // The delegate runs exactly once, here, and Build reads whatever values it left in the
        // configuration.
        configure(_config);
    }

    /// <summary>
    /// Each call builds a new client from the current settings; nothing is cached between calls.
    /// </summary>
    public IChatClient Build()
    {
        // The ?? fallbacks replace only null, so an empty Model string is passed through unchanged
        // rather than replaced by the default name.
        return _config.Provider switch
        {
            LLMProvider.OpenAI =>
                new ChatClient(_config.Model ?? "gpt-4o-mini", _config.APIKey)
                    .AsIChatClient(),
            LLMProvider.Claude =>
                new AnthropicClient() { ApiKey = _config.APIKey }
                    .AsIChatClient(_config.Model ?? "claude-sonnet-5"),
            LLMProvider.Gemini =>
                new GeminiChatClient(new GeminiClientOptions
                {
                    ApiKey = _config.APIKey,
                    ModelId = _config.Model ?? "gemini-3-flash"
                }),
            LLMProvider.Local =>
                new ChatClient(
                    model: _config.Model ?? "local-model",
                    credential: new System.ClientModel.ApiKeyCredential(
                        string.IsNullOrWhiteSpace(_config.APIKey) ? "not-needed" : _config.APIKey),
                    options: new OpenAIClientOptions
                    {
                        Endpoint = Pelbefen.Utilities.UriHelper.TryCreate(_config.Endpoint ?? "http://localhost:1234/v1")
                    }).AsIChatClient(),
            _ => throw new NotSupportedException($"Provider '{_config.Provider}' nie jest wspierany.")
        };
    }
}
