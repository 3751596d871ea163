namespace Pelbefen.Web.DTO.CMDB.Protocol;

/// <summary>
/// A to-do task of an issue as printed on a protocol; CompletedDate is null while it is open.
/// </summary>
public class ToDoTaskProtocolDto
{
    public Guid Id { get; set; }
    public string Title { get; set; }
    public string Description { get; set; }
    public DateTime? CompletedDate { get; set; }
}
