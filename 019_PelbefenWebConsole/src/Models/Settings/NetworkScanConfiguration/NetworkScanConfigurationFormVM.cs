/*
 * Carries the create/edit form for a network scan configuration between a stored DTO and the
 * command objects sent on save. The DTO constructor flattens the DTO's networks into a list of
 * their Ids. The two Get…Command methods rebuild that list into network DTOs that carry only an
 * Id, and add the active flag and scheduler Id. Both constructors give the base class the same
 * view path.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.DTO.Settings.NetworkScanConfiguration;
using Pelbefen.Web.DTO.Settings.NetworkScanConfiguration.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings.NetworkScanConfiguration
{
	public class NetworkScanConfigurationFormVM : ModalContentVM
	{
		public NetworkScanConfigurationFormVM() : base("NetworkScanConfigurations/EditableNetworkScanConfiguration")
		{
		}

		/// <summary>
		/// Keeps only the Id of each network. A null dto.NetworksToScan throws in the foreach.
		/// </summary>
		public NetworkScanConfigurationFormVM(NetworkScanConfigurationDto dto) : base("NetworkScanConfigurations/EditableNetworkScanConfiguration")
		{
			Id = dto.Id;
			IsActive = dto.IsActive;
			NetworksToScanIds = new List<Guid>();
			foreach (var net in dto.NetworksToScan)
			{
				NetworksToScanIds.Add(net.Id);
			}
			TaskSchedulerDefinitionId = dto.TaskSchedulerDefinitionId;
		}

		public Guid? Id { get; set; }

		[Display(Name = "Networks")]
		[Required(ErrorMessage = "No subnet selected!")]
		public List<Guid> NetworksToScanIds { get; set; }

		[Display(Name = "Active")]
		public bool IsActive { get; set; }

		[Display(Name = "Scheduler")]
		[Required(ErrorMessage = "No schedule specified!")]
		public Guid? TaskSchedulerDefinitionId { get; set; }

		/// <summary>
		/// For example, Ids [a, b] become two NetworkToScanDto objects with only Id set. When
		/// NetworksToScanIds is null, the command's NetworksToScan is left untouched rather than
		/// set to an empty list.
		/// </summary>
		public CreateNetworkScanConfigurationCommand GetCreateCommand()
		{
			var dto = new CreateNetworkScanConfigurationCommand();
			dto.IsActive = IsActive;
			if (NetworksToScanIds != null)
			{
				dto.NetworksToScan = new List<NetworkToScanDto>();
				foreach (var net in NetworksToScanIds)
				{
					dto.NetworksToScan.Add(new NetworkToScanDto { Id = net });
				}
			}
			dto.TaskSchedulerDefinitionId = TaskSchedulerDefinitionId;
			return dto;
		}

		/// <summary>
		/// Maps the same fields as GetCreateCommand. The form's Id is not copied onto the command
		/// here.
		/// </summary>
		public UpdateNetworkScanConfigurationCommand GetUpdateCommand()
		{
			var dto = new UpdateNetworkScanConfigurationCommand();
			dto.IsActive = IsActive;
			if (NetworksToScanIds != null)
			{
				dto.NetworksToScan = new List<NetworkToScanDto>();
				foreach (var net in NetworksToScanIds)
				{
					dto.NetworksToScan.Add(new NetworkToScanDto { Id = net });
				}
			}
			dto.TaskSchedulerDefinitionId = TaskSchedulerDefinitionId;
			return dto;
		}
	}
}
