namespace Pelbefen.Web.ApiClient.Client
{
    /// <summary>
    /// What kind of call produced an ApiResponse; reads leave it at Other.
    /// </summary>
    public enum ApiActionType
    {
        Other, Create, Update, Delete
    }
}
