/*
 * Maps the AI settings to and from the stored strings: flags as "1" or "0", the key, model and
 * endpoint as plain text, and the provider as an LLMProvider name. FromValues fills ProviderRaw
 * first and then parses Provider from it, while GetValues writes Provider, so Provider is the
 * value that gets stored.
 */
using Pelbefen.Shared.AI;
using Pelbefen.Web.DTO.Common;
namespace Pelbefen.Web.DTO.Settings.Configuration;
public class ChatGPTConfigurationDto : ConfigurationModelDto {
	
	public bool APIEnabled { get; set; }

	public bool AgentOnly { get; set; }

	public bool ChatbotEnabled { get; set; }

	public string APIKey { get; set; }

	/// <summary>
	/// Defaults to the Ollama member's name. Provider starts at the enum's zero value until
	/// FromValues parses it, so the two can disagree on an object that is built directly.
	/// </summary>
	public string ProviderRaw { get; set; } = LLMProvider.Ollama.ToString();

    public LLMProvider Provider { get; set; } 

	public string? ModelName { get; set; }
	public string? Endpoint { get; set; }
	
	

	public static ChatGPTConfigurationDto FromValues(Dictionary<string, string> values) {
		var dto = new ChatGPTConfigurationDto {
			APIEnabled = values.GetValueOrDefault(Shared.ConfigurationKey.ChatGPTApiEnabled) == "1",
			AgentOnly = values.GetValueOrDefault(Shared.ConfigurationKey.ChatGPTAgentOnly) == "1",
			ChatbotEnabled = values.GetValueOrDefault(Shared.ConfigurationKey.ChatbotEnabled) == "1",
			APIKey = values.GetValueOrDefault(Shared.ConfigurationKey.ChatGPTApiKey),
		};
		dto.ProviderRaw = values.GetValueOrDefault(Shared.ConfigurationKey.PelbefenAI_Provider, LLMProvider.Ollama.ToString());
		dto.ModelName = values.GetValueOrDefault(Shared.ConfigurationKey.PelbefenAI_Model);
		dto.Endpoint = values.GetValueOrDefault(Shared.ConfigurationKey.PelbefenAI_Endpoint);

        // Enum.Parse is case-sensitive and throws on a name that is not an LLMProvider member. A
        // stored empty string skips the default and also throws.
        dto.Provider = Enum.Parse<LLMProvider>(dto.ProviderRaw);
		
		return dto;
	}



	public override IEnumerable<ConfigurationDto> GetValues() {
		yield return new ConfigurationDto {
			Key = Shared.ConfigurationKey.ChatGPTApiEnabled,
			Value = APIEnabled ? "1" : "0"
		};
		yield return new ConfigurationDto {
			Key = Shared.ConfigurationKey.ChatGPTAgentOnly,
			Value = AgentOnly ? "1" : "0"
		};
		yield return new ConfigurationDto {
			Key = Shared.ConfigurationKey.ChatbotEnabled,
			Value = ChatbotEnabled ? "1" : "0"
		};
		yield return new ConfigurationDto {
			Key = Shared.ConfigurationKey.ChatGPTApiKey,
			Value = APIKey
		};

		// Writes Provider, not ProviderRaw, so a change made only to ProviderRaw is not stored.
		yield return new ConfigurationDto {
			Key = Shared.ConfigurationKey.PelbefenAI_Provider,
			Value = Provider.ToString()
		};
		yield return new ConfigurationDto {
			Key = Shared.ConfigurationKey.PelbefenAI_Model,
			Value = ModelName
		};
		yield return new ConfigurationDto {
			Key = Shared.ConfigurationKey.PelbefenAI_Endpoint,
			Value = Endpoint
		};
	}
} 
