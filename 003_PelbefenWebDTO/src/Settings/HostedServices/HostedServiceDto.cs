/*
 * Reports a hosted service's name, its current state and the last error, if any.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Settings.HostedServices
{
    public class HostedServiceDto : BaseDto
    {
        public string Name { get; set; }

        public string? LastError { get; set; }

        public HostedServiceState State { get; set; }
    }
}
