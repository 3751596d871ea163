/*
 * Defines a network scan setup: the list of networks to scan, an active flag, and an optional
 * TaskSchedulerDefinition linked by its nullable id.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core.TaskScheduler;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Pelbefen.Domain.Entities.Networking
{
	public class NetworkScanConfiguration : BaseModel
    {

		public List<NetworkToScan> NetworksToScan { get; set; }

		public bool IsActive { get; set; }
		public Guid? TaskSchedulerDefinitionId { get; set; }

		public TaskSchedulerDefinition TaskSchedulerDefinition { get; set; }
	}
}
