/*
 * Favicon and page title request for one tenant; answered with an ICommandResult.
 */
using Pelbefen.Web.DTO.Common.Commands;
using MediatR;

namespace Pelbefen.Web.DTO.Settings.Configuration.Queries
{
    public class GetFaviconAndPageTitleQuery : IRequest<ICommandResult>
    {
        public Guid TenantId { get; set; }
    }
}
