/*
 * Update command with the same four fields as the create command for this group.
 */
using MediatR;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.UserConditionalDataAccessGroup.Commands;

public class UpdateUserConditionalDataAccessGroupCommand : UpdateCommand
{
    public string Name { get; set; }
    public string Description { get; set; }

    public AccessLevel AccessLevel { get; set; }
    public Guid UserConditionalGroupId { get; set; }
}
