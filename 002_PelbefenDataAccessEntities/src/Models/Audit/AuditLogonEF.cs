namespace Pelbefen.DataAccess.Entities.Models.Audit;

/// <summary>
/// Row of the AuditLogon table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class AuditLogonEF : HorizonEntityBase
{
    public PersonEF User { get; set; }
    public Guid? UserId { get; set; }
    public string EnteredLogin { get; set; }
    public DateTime SessionStartTime { get; set; }
    public DateTime? SessionEndTime { get; set; }
    public string IPAddress { get; set; }
    public string UserAgent { get; set; }
    public bool IsSuccesfull { get; set; }
}
