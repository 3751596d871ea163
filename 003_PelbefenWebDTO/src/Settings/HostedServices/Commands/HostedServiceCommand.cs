/*
 * Asks for a command, given by HostedServiceCommandCode, to be applied to the hosted service named
 * ServiceName.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.HostedServices.Commands
{
    public class HostedServiceCommand : UpdateCommand
    {
        public string ServiceName { get; set; }

        public HostedServiceCommandCode CommandCode { get; set; }
    }
}
