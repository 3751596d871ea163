/*
 * View model for one attribute mapping: the source attribute's id and display label, and the name
 * of the destination attribute it maps to.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings.DirectoryService
{
	public class AddUserToDomainFieldMappingVM
	{
		[Display(Name = "Source attribute")]
		public string SourceAttributeId { get; set; }
		[Display(Name = "Source attribute")]
		public string SourceAttributeLabel { get; set; }
		[Display(Name = "Destination attribute")]
		public string DestinationAttribute { get; set; }

		public AddUserToDomainFieldMappingVM()
		{
		}
	}
}
