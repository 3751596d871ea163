namespace Pelbefen.Shared.AgentsInventory;

/// <summary>
/// State of a task sent to a mobile device agent (pending, received, done, error, cancelled in
/// Web.Console's Android tasks view).
/// </summary>
public enum MobileDeviceTaskStatus
{
    New = 0,
    Received = 1,
    Completed = 2,
    Error = 3,
    CancelledByTheAdministrator = 4,
}
