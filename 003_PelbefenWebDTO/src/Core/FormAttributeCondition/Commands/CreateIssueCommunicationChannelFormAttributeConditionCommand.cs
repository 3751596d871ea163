/*
 * Adds a Required list of communication channel keys to the base condition fields.
 */
namespace Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;

public class CreateIssueCommunicationChannelFormAttributeConditionCommand : CreateFormAttributeConditionCommand
{
    [Required]
    public List<Guid> CommunicationChannelIds { get; set; }
}
