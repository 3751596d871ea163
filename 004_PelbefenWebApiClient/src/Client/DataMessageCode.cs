namespace Pelbefen.Web.ApiClient.Client
{
    /// <summary>
    /// Code telling the receiver of a DataMessage what its Data holds.
    /// </summary>
    public enum DataMessageCode
    {
    }
}
