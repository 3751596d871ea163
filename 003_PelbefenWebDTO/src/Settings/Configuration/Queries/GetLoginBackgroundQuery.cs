/*
 * MediatR request whose TenantId, unlike the other login queries here, may be null.
 */
using Pelbefen.Web.DTO.Common.Commands;
using MediatR;

namespace Pelbefen.Web.DTO.Settings.Configuration.Queries
{
    public class GetLoginBackgroundQuery : IRequest<ICommandResult>
    {
        public Guid? TenantId { get; set; }
    }
}
