/*
 * Carries changed scan settings: networks to scan, an active flag, and a nullable schedule id
 * beside a nullable nested schedule definition.
 */
using System;
using System.Collections.Generic;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.TaskSchedulerDefinition;

namespace Pelbefen.Web.DTO.Settings.NetworkScanConfiguration.Commands
{
    public class UpdateNetworkScanConfigurationCommand : UpdateCommand
    {
        public List<NetworkToScanDto> NetworksToScan { get; set; }
        public bool IsActive { get; set; }
        public Guid? TaskSchedulerDefinitionId { get; set; }
        public TaskSchedulerDefinitionDto? TaskSchedulerDefinition { get; set; }
    }
}
