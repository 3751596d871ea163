/*
 * Entity for a task with title, optional description, author, creation and completion data,
 * ordering and colours. IssueRelation links it to issues.
 */
using Pelbefen.DataAccess.Entities.ModelPartials;

namespace Pelbefen.DataAccess.Entities.Models;

public class TaskEF : HorizonEntityBase
{
    public string Title { get; set; }
    public string? Description { get; set; }
    public Guid? AuthorId { get; set; }
    public DateTime CreatedDate { get; set; }
    /// <summary>
    /// CompletedDate and CompletedById are both nullable, so a task with both empty has no recorded
    /// completion.
    /// </summary>
    public DateTime? CompletedDate { get; set; }
    public Guid? CompletedById { get; set; }
    public int? OrderIndex { get; set; }
    public string? BackgroundColor { get; set; }
    public string? ForegroundColor { get; set; }

    public ICollection<IssueRelationEF> IssueRelation { get; set; }
    public PersonEF? Author { get; set; }
    public PersonEF? CompletedBy { get; set; }
}
