using Pelbefen.Web.DTO.Common.Commands;
using MediatR;

namespace Pelbefen.Web.DTO.Settings.Configuration.Queries
{
    /// <summary>
    /// Agent-based domain-account authentication request; DralaDexId may be null.
    /// </summary>
    public class GetAutomaticDomainAccountAuthenticationWithAgentQuery : IRequest<ICommandResult>
    {
        public Guid? DralaDexId { get; set; }
    }
}
