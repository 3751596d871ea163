namespace Pelbefen.Shared.AI;

/// <summary>
/// Large language model provider; stored in configuration by member name.
/// </summary>
public enum LLMProvider
{
    OpenAI = 0,
    OpenAI_General = 1,
    Claude = 2,
    Gemini = 3,
    Google = Gemini,
    DeepSeek = 5,
    Ollama = 6,
    Local = 7,
}
