namespace Pelbefen.Web.ApiClient.Client
{
    /// <summary>
    /// Level of a message. Info, Warning and Error keep the numbers 0, 1, 2 that Web.API sends in
    /// its "_messages"; the rest are used by the console for its own notifications.
    /// </summary>
    public enum ResultMessageLevel
    {
        Info, Warning, Error, Success, Alert, Danger, Information
    }
}
