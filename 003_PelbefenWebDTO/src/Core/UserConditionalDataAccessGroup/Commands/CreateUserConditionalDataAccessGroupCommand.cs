/*
 * Create command for a conditional data access group: name, description, an AccessLevel and a user
 * conditional group id, with no validation attributes on any of them.
 */
using MediatR;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessLevel;

namespace Pelbefen.Web.DTO.Core.UserConditionalDataAccessGroup.Commands;

public class CreateUserConditionalDataAccessGroupCommand : CreateCommand
{
    public string Name { get; set; }
    public string Description { get; set; }

    public AccessLevel AccessLevel { get; set; }
    public Guid UserConditionalGroupId { get; set; }
}
