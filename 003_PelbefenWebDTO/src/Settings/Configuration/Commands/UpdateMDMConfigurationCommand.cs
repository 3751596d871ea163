/*
 * MediatR request answered with a bool rather than an ICommandResult;
 * MobileAgentCurrentVersionCode may be null.
 */
using MediatR;

namespace Pelbefen.Web.DTO.Settings.Configuration.Commands
{
    public class UpdateMDMConfigurationCommand : IRequest<bool>
    {
        public string? MobileAgentCurrentVersionCode { get; set; }
        public bool MobileAgentAutomaticUpdate { get; set; }
    }
}
