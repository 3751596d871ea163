/*
 * Delete command with no members beyond DeleteCommand.
 */
using MediatR;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.UserConditionalDataAccessGroup.Commands;

public class DeleteUserConditionalDataAccessGroupCommand : DeleteCommand
{
}
