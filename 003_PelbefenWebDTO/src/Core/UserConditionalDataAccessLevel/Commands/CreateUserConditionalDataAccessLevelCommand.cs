/*
 * Create command for an access level: name, description, a DataAccessLevelType, granted and denied
 * values as two strings, and a nullable group id, whereas the level DTO uses a non-nullable one.
 */
using MediatR;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.UserConditionalDataAccessLevel.Commands;

public class CreateUserConditionalDataAccessLevelCommand : CreateCommand
{
    public string Name { get; set; }

    public string Description { get; set; }

    public DataAccessLevelType AccessLevelType { get; set; }
    public string AccessGranted { get; set; }
    public string AccessDenied { get; set; }

    public Guid? UserConditionalDataAccessGroupId { get; set; }
}
