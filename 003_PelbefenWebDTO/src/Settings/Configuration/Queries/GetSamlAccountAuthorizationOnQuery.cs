using Pelbefen.Web.DTO.Common.Commands;
using MediatR;

namespace Pelbefen.Web.DTO.Settings.Configuration.Queries
{
    /// <summary>
    /// SAML sign-in setting request; DralaDexId may be null.
    /// </summary>
    public class GetSamlAccountAuthorizationOnQuery : IRequest<ICommandResult>
    {
        public Guid? DralaDexId { get; set; }
    }
}
