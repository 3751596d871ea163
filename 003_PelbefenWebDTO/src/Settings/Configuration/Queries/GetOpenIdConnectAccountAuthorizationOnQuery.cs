using Pelbefen.Web.DTO.Common.Commands;
using MediatR;

namespace Pelbefen.Web.DTO.Settings.Configuration.Queries
{
    /// <summary>
    /// OpenID Connect sign-in setting request; DralaDexId may be null.
    /// </summary>
    public class GetOpenIdConnectAccountAuthorizationOnQuery : IRequest<ICommandResult>
    {
        public Guid? DralaDexId { get; set; }
    }
}
