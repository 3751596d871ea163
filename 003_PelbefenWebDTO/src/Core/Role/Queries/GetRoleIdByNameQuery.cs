/*
 * MediatR request that looks up a role by name and is answered with an ICommandResult.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.Role.Queries;

public class GetRoleIdByNameQuery : IRequest<ICommandResult>
{
    public string Name { get; set; }
}
