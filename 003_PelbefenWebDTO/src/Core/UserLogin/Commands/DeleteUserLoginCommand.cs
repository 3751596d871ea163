/*
 * Delete request for a login, with no fields beyond its base command.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.UserLogin.Commands;

public class DeleteUserLoginCommand : DeleteCommand
{

}
