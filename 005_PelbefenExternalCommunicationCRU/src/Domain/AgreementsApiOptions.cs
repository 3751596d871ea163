/*
 * Carries the base URL and API key, which can only be set during initialization.
 */
namespace Pelbefen.ExternalCommunication.CRU.Domain;

public sealed class AgreementsApiOptions
{
    public string BaseUrl { get; init; }
    public string ApiKey { get; init; }
}
