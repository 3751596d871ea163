/*
 * Carries a new network scan setup: the networks to scan, an active flag, and a schedule given as
 * an id, a nested definition, or both.
 */
using System;
using System.Collections.Generic;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.TaskSchedulerDefinition;

namespace Pelbefen.Web.DTO.Settings.NetworkScanConfiguration.Commands
{
    public class CreateNetworkScanConfigurationCommand : CreateCommand
    {
        public List<NetworkToScanDto> NetworksToScan { get; set; }
        public bool IsActive { get; set; }
        public Guid? TaskSchedulerDefinitionId { get; set; }
        public TaskSchedulerDefinitionDto? TaskSchedulerDefinition { get; set; }
    }
}
