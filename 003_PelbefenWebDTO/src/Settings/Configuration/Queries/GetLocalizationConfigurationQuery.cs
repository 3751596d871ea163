/*
 * MediatR request keyed by a non-nullable TenantId; answered with an ICommandResult.
 */
using Pelbefen.Web.DTO.Common.Commands;
using MediatR;

namespace Pelbefen.Web.DTO.Settings.Configuration.Queries
{
    public class GetLocalizationConfigurationQuery : IRequest<ICommandResult>
    {
        public Guid TenantId { get; set; }
    }
}
