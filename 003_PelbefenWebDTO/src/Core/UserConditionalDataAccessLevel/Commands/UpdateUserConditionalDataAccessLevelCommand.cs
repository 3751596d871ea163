/*
 * Update counterpart of the create command with the same fields. UserConditionalDataAccessGroupId
 * stays nullable here, while the level DTO uses a non-nullable Guid.
 */
using MediatR;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.UserConditionalDataAccessLevel.Commands;

public class UpdateUserConditionalDataAccessLevelCommand : UpdateCommand
{
    public string Name { get; set; }

    public string Description { get; set; }

    public DataAccessLevelType AccessLevelType { get; set; }
    public string AccessGranted { get; set; }
    public string AccessDenied { get; set; }

    public Guid? UserConditionalDataAccessGroupId { get; set; }
}
