/*
 * One stored setting, made of a required key and an optional string value, plus an id, an override
 * flag and an optional group id.
 */
using Pelbefen.Web.DTO.Common;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Settings.Configuration;

public class ConfigurationDto : BaseDto {
	public Guid Id { get; set; }

	[Required]
	public string Key { get; set; }

	public string? Value { get; set; }

	public bool Override { get; set; }

	public Guid? ConfigurationGroupId { get; set; }
}
