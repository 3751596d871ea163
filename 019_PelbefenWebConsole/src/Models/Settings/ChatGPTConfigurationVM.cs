/*
 * Holds the settings form for the language-model integration: enable flags, API key, model name,
 * endpoint and provider. The provider is stored as text in ProviderRaw and exposed as an enum
 * through Provider, which parses case-insensitively.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared.AI;

namespace Pelbefen.Web.Console.Models.Settings
{
    /// <summary>
    /// ViewModel representing main configuration data for ChatGPT in one place.
    /// </summary>
    public class ChatGPTConfigurationVM
    {
        [Display(Name = "Enabled")]
        public bool APIEnabled { get; set; }
        [Display(Name = "Agent only")]
        public bool AgentOnly { get; set; }
        [Display(Name = "Chatbot enabled")]
        public bool ChatbotEnabled { get; set; }

        [Display(Name = "API Key")]
        public string? APIKey { get; set; }
        [Display(Name = "Provider")]
        public LLMProvider Provider 
        { 
            // Enum.Parse throws when ProviderRaw names no LLMProvider member, so "deepseek" works
            // but an unknown name fails on read.
            get => (LLMProvider)Enum.Parse(typeof(LLMProvider), ProviderRaw, true); 
            set => ProviderRaw = value.ToString();
        }
        public string ProviderRaw { get; set; } = LLMProvider.DeepSeek.ToString();

        public string? ModelName { get; set; }

        [Display(Name = "API Address (Endpoint)")]
        public string? Endpoint { get; set; }
    }
}
