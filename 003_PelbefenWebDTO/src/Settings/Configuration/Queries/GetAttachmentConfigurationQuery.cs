using Pelbefen.Web.DTO.Common.Commands;
using MediatR;

namespace Pelbefen.Web.DTO.Settings.Configuration.Queries
{
    /// <summary>
    /// Attachment configuration request; DralaDexId may be null.
    /// </summary>
    public class GetAttachmentConfigurationQuery : IRequest<ICommandResult>
    {
        public Guid? DralaDexId { get; set; }
    }
}
