/*
 * MediatR request keyed by TenantId with an Alternative flag; answered with an ICommandResult.
 */
using Pelbefen.Web.DTO.Common.Commands;
using MediatR;

namespace Pelbefen.Web.DTO.Settings.Configuration.Queries
{
    public class GetMenuLogoAltQuery : IRequest<ICommandResult>
    {
        public Guid TenantId { get; set; }
        public bool Alternative { get; set; }
    }
}
