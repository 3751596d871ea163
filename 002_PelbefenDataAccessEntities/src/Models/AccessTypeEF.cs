namespace Pelbefen.DataAccess.Entities.Models;

/// <summary>
/// Who may open a configuration item diagram. The value is stored as the integer the web layer sends.
/// </summary>
public enum AccessTypeEF
{
}
