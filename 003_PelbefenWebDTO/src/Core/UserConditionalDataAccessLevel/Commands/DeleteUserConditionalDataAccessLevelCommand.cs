/*
 * Delete command with no members of its own.
 */
using MediatR;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.UserConditionalDataAccessLevel.Commands;

public class DeleteUserConditionalDataAccessLevelCommand : DeleteCommand
{
}
