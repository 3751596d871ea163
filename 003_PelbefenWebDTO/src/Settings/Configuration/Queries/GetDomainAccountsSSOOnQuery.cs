using Pelbefen.Web.DTO.Common.Commands;
using MediatR;

namespace Pelbefen.Web.DTO.Settings.Configuration.Queries
{
    /// <summary>
    /// Request for the domain-accounts SSO setting; DralaDexId may be null.
    /// </summary>
    public class GetDomainAccountsSSOOnQuery : IRequest<ICommandResult>
    {
        public Guid? DralaDexId { get; set; }
    }
}
