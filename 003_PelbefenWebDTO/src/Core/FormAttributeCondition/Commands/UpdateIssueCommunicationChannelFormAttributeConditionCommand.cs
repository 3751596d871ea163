/*
 * Adds a Required list of communication channel keys to the update base fields.
 */
namespace Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;

public class UpdateIssueCommunicationChannelFormAttributeConditionCommand : UpdateFormAttributeConditionCommand
{
    [Required]
    public List<Guid> CommunicationChannelIds { get; set; }
}
