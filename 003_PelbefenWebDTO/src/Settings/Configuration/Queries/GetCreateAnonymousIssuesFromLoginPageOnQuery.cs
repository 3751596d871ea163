using Pelbefen.Web.DTO.Common.Commands;
using MediatR;

namespace Pelbefen.Web.DTO.Settings.Configuration.Queries
{
    /// <summary>
    /// Request for the anonymous-issues-from-login-page setting; DralaDexId may be null.
    /// </summary>
    public class GetCreateAnonymousIssuesFromLoginPageOnQuery : IRequest<ICommandResult>
    {
        public Guid? DralaDexId { get; set; }
    }
}
