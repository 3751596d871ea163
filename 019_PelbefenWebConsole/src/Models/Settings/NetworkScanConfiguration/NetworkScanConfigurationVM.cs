/*
 * View model for a network scan configuration: the chosen networks, an active flag and a schedule.
 * Its DTO constructor rebuilds network names from a separate list of network definitions.
 */
using AutoMapper;

using Pelbefen.Web.Console.Models.Core.TaskSchedulerDefinition;
using Pelbefen.Web.DTO.Settings.NetworkDefinition;
using Pelbefen.Web.DTO.Settings.NetworkScanConfiguration;

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Pelbefen.Web.Console.Models.Settings.NetworkScanConfiguration
{
	public class NetworkScanConfigurationVM
	{
		public Guid? Id { get; set; }
		public List<NetworkToScanVM> NetworksToScan { get; set; }
		[Display(Name = "Active")]
		public bool IsActive { get; set; }

		/// <summary>
		/// Joins names with a comma and a space, so "LAN" and "DMZ" give "LAN, DMZ". A null list
		/// gives an empty string, and a null name becomes an empty entry.
		/// </summary>
		[Display(Name = "Networks")]
		public string NetworksToScanFormatted
		{
			get
			{
				if (NetworksToScan == null)
					return "";

				return string.Join(", ", NetworksToScan.Select(x => x.Name));
			}
		}

		public TaskSchedulerDefinitionVM TaskSchedulerDefinition { get; set; }

		public NetworkScanConfigurationVM()
		{
		}

		/// <summary>
		/// Only ids come from the DTO; each name is looked up by id in networks. A null list or an
		/// unmatched id leaves Name null, and the schedule is mapped with AutoMapper.
		/// </summary>
		public NetworkScanConfigurationVM(NetworkScanConfigurationDto dto, List<NetworkDefinitionDto> networks, IMapper mapper)
		{
			Id = dto.Id;
			IsActive = dto.IsActive;
			NetworksToScan = new List<NetworkToScanVM>();
			foreach (NetworkToScanDto b in dto.NetworksToScan)
			{
				NetworksToScan.Add(new NetworkToScanVM() { Id = b.Id });
			}
			foreach (NetworkToScanVM n in NetworksToScan)
			{
				n.Name = networks?.Where(x => x.Id == n.Id).FirstOrDefault()?.Name;
			}
			this.TaskSchedulerDefinition = mapper.Map<TaskSchedulerDefinitionVM>(dto.TaskSchedulerDefinition);
		}
	}

	public class NetworkToScanVM
	{
		public Guid Id { get; set; }
		public string Name { get; set; }

		public NetworkToScanVM()
		{
		}
	}
}
