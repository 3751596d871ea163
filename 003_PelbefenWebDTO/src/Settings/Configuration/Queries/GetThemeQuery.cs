using Pelbefen.Web.DTO.Common.Commands;
using MediatR;

namespace Pelbefen.Web.DTO.Settings.Configuration.Queries
{
    /// <summary>
    /// Theme request keyed by DralaDexId, which may be null.
    /// </summary>
    public class GetThemeQuery : IRequest<ICommandResult>
    {
        public Guid? DralaDexId { get; set; }
    }
}
