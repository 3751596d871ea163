/*
 * MediatR request carrying a list of structure ids, answered with an ICommandResult.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.OrganizationalStructure.Commands
{
    public class GetPathToRootCommand : IRequest<ICommandResult>
    {
        public List<Guid> Ids { get; set; }
    }
}
