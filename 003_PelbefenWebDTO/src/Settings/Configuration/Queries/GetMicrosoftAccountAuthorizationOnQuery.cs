using Pelbefen.Web.DTO.Common.Commands;
using MediatR;

namespace Pelbefen.Web.DTO.Settings.Configuration.Queries
{
    /// <summary>
    /// Microsoft account sign-in setting request; DralaDexId may be null.
    /// </summary>
    public class GetMicrosoftAccountAuthorizationOnQuery : IRequest<ICommandResult>
    {
        public Guid? DralaDexId { get; set; }
    }
}
