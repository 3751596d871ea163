namespace Pelbefen.Domain.Entities.HelpDesk
{
    /// <summary>Status of an HttpRequestActionQueue row, stored as its number.</summary>
    public enum HttpRequestActionStatus
    {
        Created = 0,
        InProgress = 1,
        Executed = 2,
        Error = 3,
    }
}
