using Pelbefen.Web.DTO.Common.Commands;
using MediatR;

namespace Pelbefen.Web.DTO.Settings.Configuration.Queries
{
    /// <summary>
    /// Google account sign-in setting request; DralaDexId may be null.
    /// </summary>
    public class GetGoogleAccountAuthorizationOnQuery : IRequest<ICommandResult>
    {
        public Guid? DralaDexId { get; set; }
    }
}
