/*
 * Entity for a reusable task template. Title and Description sit next to TitlePlainText and
 * DescriptionPlainText, and CreatedById with CreatedBy links the creating user identity.
 */
namespace Pelbefen.DataAccess.Entities.Models;

public class TaskTemplateEF : HorizonEntityBase
{
    public string Title { get; set; }
    public string TitlePlainText { get; set; }
    public string? Description { get; set; }
    public string DescriptionPlainText { get; set; }
    public string? BackgroundColor { get; set; }
    public string? ForegroundColor { get; set; }
    public Guid? CreatedById { get; set; }
    public DateTime CreatedDate { get; set; }
    public UserIdentityEF? CreatedBy { get; set; }
}
