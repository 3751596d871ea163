/*
 * Maps each LLMProvider to a fixed, ordered array of model ids, and Get returns the id at a given
 * position in that array.
 */
namespace Pelbefen.Shared.AI;

/// <summary>
/// Model ids offered for each provider; Get picks one by its position in the provider's list.
/// </summary>
public static class LLMModelCatalog
{
    /// <summary>
    /// OpenAI and OpenAI_General hold the same ids, as do Gemini and Google.
    /// </summary>
    private static readonly Dictionary<LLMProvider, string[]> models = new()
    {
        [LLMProvider.OpenAI] = ["gpt-4o-mini", "gpt-4o", "gpt-4.1-mini", "gpt-4.1"],
        [LLMProvider.OpenAI_General] = ["gpt-4o-mini", "gpt-4o", "gpt-4.1-mini", "gpt-4.1"],
        [LLMProvider.Claude] = ["claude-sonnet-5"],
        [LLMProvider.Gemini] = ["gemini-1.5-flash", "gemini-1.5-pro", "gemini-2.0-flash", "gemini-2.5-pro", "gemini-2.5-flash", "gemini-3-flash"],
        [LLMProvider.Google] = ["gemini-1.5-flash", "gemini-1.5-pro", "gemini-2.0-flash", "gemini-2.5-pro", "gemini-2.5-flash", "gemini-3-flash"],
        [LLMProvider.Local] = ["local-model"],
    };

    public static string Get(LLMProvider provider, int index)
    {
        // An unmapped provider and an index outside 0..Length-1 both throw; Claude with index 1
        // fails, since its array has one entry.
        if (!models.TryGetValue(provider, out var list) || index < 0 || index >= list.Length)
            throw new ArgumentOutOfRangeException(nameof(index), $"No model {index} for provider {provider}.");
        return list[index];
    }
}
