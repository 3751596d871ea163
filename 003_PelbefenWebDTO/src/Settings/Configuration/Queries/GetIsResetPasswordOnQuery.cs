using Pelbefen.Web.DTO.Common.Commands;
using MediatR;

namespace Pelbefen.Web.DTO.Settings.Configuration.Queries
{
    /// <summary>
    /// Reset-password availability request; DralaDexId may be null.
    /// </summary>
    public class GetIsResetPasswordOnQuery : IRequest<ICommandResult>
    {
        public Guid? DralaDexId { get; set; }
    }
}
