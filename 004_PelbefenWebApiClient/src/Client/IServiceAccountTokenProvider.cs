namespace Pelbefen.Web.ApiClient.Client
{
    /// <summary>
    /// Gives the token of the signed-in service account; null or empty while there is none.
    /// </summary>
    public interface IServiceAccountTokenProvider
    {
        string? CurrentToken { get; }
    }
}
