using Pelbefen.Web.DTO.Common.Commands;
using MediatR;

namespace Pelbefen.Web.DTO.Settings.Configuration.Queries
{
    /// <summary>
    /// Anonymous portal settings request; DralaDexId may be null.
    /// </summary>
    public class GetAnonymousPortalConfigurationQuery : IRequest<ICommandResult>
    {
        public Guid? DralaDexId { get; set; }
    }
}
