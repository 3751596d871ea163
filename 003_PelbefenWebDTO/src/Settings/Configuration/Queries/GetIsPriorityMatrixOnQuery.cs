/*
 * MediatR request carrying an optional OrganizationStructureId; answered with an ICommandResult.
 */
using Pelbefen.Web.DTO.Common.Commands;
using MediatR;

namespace Pelbefen.Web.DTO.Settings.Configuration.Queries
{
    public class GetIsPriorityMatrixOnQuery : IRequest<ICommandResult>
    {
        public Guid? OrganizationStructureId { get; set; }
    }
}
