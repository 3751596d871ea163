// Stands in for GeminiDotnet's GeminiClientOptions: the key and model a Gemini client uses.
namespace GeminiDotnet;

public class GeminiClientOptions
{
    public string? ApiKey { get; set; }
    public string? ModelId { get; set; }
    /// <summary>Base address of the Gemini API (generateContent is called under it).</summary>
    public Uri Endpoint { get; set; } = new("https://generativelanguage.googleapis.com/v1beta/");
}
