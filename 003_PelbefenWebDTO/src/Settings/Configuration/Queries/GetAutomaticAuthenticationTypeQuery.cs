using Pelbefen.Web.DTO.Common.Commands;
using MediatR;

namespace Pelbefen.Web.DTO.Settings.Configuration.Queries
{
    /// <summary>
    /// Automatic authentication type request; DralaDexId may be null.
    /// </summary>
    public class GetAutomaticAuthenticationTypeQuery : IRequest<ICommandResult>
    {
        public Guid? DralaDexId { get; set; }
    }
}
