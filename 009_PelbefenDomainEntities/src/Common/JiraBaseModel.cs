/*
 * Adds a string JiraId to the Guid Id and DralaDexId from BaseModel.
 */
namespace Pelbefen.Domain.Entities.Common;

public class JiraBaseModel : BaseModel
{
    public string JiraId { get; set; }
}
