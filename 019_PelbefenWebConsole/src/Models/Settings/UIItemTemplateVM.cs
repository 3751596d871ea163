/*
 * Modal form model for a UI item template. It holds the business object type it targets, its name,
 * filter text, styles and linked view definition ids. FromDto fills it from the DTO, and
 * AwalaibleBusinessObjects supplies the object types the form offers.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonFilter;
using Pelbefen.Web.DTO.Settings.UIConfiguration;
using Pelbefen.Web.DTO.Settings.UIItemTemplates;
using System.ComponentModel.DataAnnotations;
using System.Net.Http;

namespace Pelbefen.Web.Console.Models.Settings
{
	public class UIItemTemplateVM : ModalContentVM
	{
		public UIItemTemplateVM() : base("UIItemTemplates/UIItemTemplateView")
		{
		}

		public Guid? Id { get; set; }
		[Required]
		[Display(Name = "Object type")]
		public BusinessObjectType ObjectType { get; set; }
		[Required]
		[Display(Name = nameof(Name))]
		public string Name { get; set; }

		[Display(Name = "Filters")]
		public string? DataFilter { get; set; }

		[Display(Name = "View definitions")]
		public List<Guid> ViewDefinitionIds { get; set; }

		/// <summary>
		/// Declared nullable but Required, so null, empty or whitespace-only styles fail
		/// validation.
		/// </summary>
		[Required]
		[Display(Name = nameof(Styles))]
		public string? Styles { get; set; }

		[Display(Name = nameof(Filters))]
		public string? Filters { get; set; }
		public string FiltersMapped { get; set; }

		public IFilter Filter { get; set; }
		/// <summary>
		/// The getter builds a new list on each access, so a caller that changes its copy leaves
		/// other callers unaffected.
		/// </summary>
		public static List<BusinessObjectType> AwalaibleBusinessObjects => new List<BusinessObjectType>
		{
			BusinessObjectType.Asset,
			BusinessObjectType.ConfigurationItem,
			BusinessObjectType.Issue,
			BusinessObjectType.Document
		};



		/// <summary>
		/// Copies DataFilterMapped into FiltersMapped and reduces the view definitions to their
		/// ids. Filters and Filter stay unset. dto.ViewDefinitions must be non-null.
		/// </summary>
		public static UIItemTemplateVM FromDto(UIItemTemplateDto dto)
		{
			return new UIItemTemplateVM
			{
				Id = dto.Id,
				Name = dto.Name,
				ObjectType = dto.ObjectType,
				DataFilter = dto.DataFilter,
				FiltersMapped = dto.DataFilterMapped,
				Styles = dto.Styles,
				ViewDefinitionIds = dto.ViewDefinitions.Select(x => x.UIViewDefinitionId).ToList()
			};
		}

	}
}
