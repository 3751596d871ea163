/*
 * Editable model for one view definition: who it applies to, its view code and type, and its
 * stored UI configurations and data filters. FromDto converts the DTO's nested lists. It then adds
 * a fresh filter, through UIViewDataFilterVMFactory, for each type the view code supports that the
 * DTO did not include.
 */
using Kendo.Mvc.Extensions;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.UIConfiguration;
using Pelbefen.Web.Console.Models.CMDB;
using Pelbefen.Web.Console.Models.CMDB.UIViewDataFilters;
using Pelbefen.Web.DTO.Settings.UIViewDefinition;
using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json;

namespace Pelbefen.Web.Console.Models.Settings
{
	public class UIViewDefinitionVM : ModalContentVM
	{
		[Display(Name = nameof(DataFilters))]
		public List<UIViewDataFilterVM> DataFilters { get; set; } = [];

		[Display(Name = "User conditional groups")]
		public List<Guid> UserConditionalGroupIds { get; set; } = [];

		public UIViewDefinitionVM() : base("UIViewDefinitions/UIViewDefinitionView")
		{
			// New definitions start with IsAgent set and IsUser cleared. FromDto overwrites both
			// values.
			this.IsUser = false;
			this.IsAgent = true;
		}

		public Guid? Id { get; set; }

		public Guid DralaDexId { get; set; }

		[Display(Name = nameof(Name))]
		[Required(ErrorMessage = "Name is required!")]
		public string Name { get; set; }

		public UIViewType ViewType { get; set; }
		public string ViewCode { get; set; }
		public Guid? UserIdentityId { get; set; }
		public List<UIConfigurationVM> UIConfigurations { get; set; }
		[Display(Name = nameof(IsDefault))]
		public bool IsDefault { get; set; }
		[Display(Name = nameof(IsUserDefined))]
		public bool IsUserDefined { get; set; }
		[Display(Name = nameof(IsPredefined))]
		public bool IsPredefined { get; set; }

		public Guid? DefaultCode { get; set; }

		[Display(Name = nameof(IsUser))]
		public bool IsUser { get; set; }

		[Display(Name = nameof(IsAgent))]
		public bool IsAgent { get; set; }

		[Display(Name = "Pagination mode")]
		public PaginationMode PaginationMode { get; set; }

		public static UIViewDefinitionVM FromDto(UIViewDefinitionDto dto)
		{
			var result = new UIViewDefinitionVM
			{
				Id = dto.Id,
				Name = dto.Name,
				IsDefault = dto.IsDefault,
				IsUserDefined = dto.IsUserDefined,
				UserIdentityId = dto.UserIdentityId,
				IsAgent = dto.IsAgent,
				IsUser = dto.IsUser,
				IsPredefined = dto.IsPredefined,
				DefaultCode = dto.DefaultCode,
				ViewCode = dto.ViewCode,
				ViewType = dto.ViewType,
				UIConfigurations = dto.UIConfigurations?.ConvertAll(UIConfigurationVM.FromDto),
				UserConditionalGroupIds = dto.ViewDefinitionUserConditionalGroups?.Select(x => x.UserConditionalGroupId).ToList(),
				DataFilters = dto.UIViewDataFilters?.ConvertAll(UIViewDataFilterVM.CreateFromDto).Where(x => x != null).ToList(),
				PaginationMode = dto.PaginationMode,
			};
			// Skipped when the DTO had no filter list. Example: an issue grid DTO with an empty
			// filter list still gets one issue filter appended, but a null list stays null.
			if (result.DataFilters != null)
			{
				result.DataFilters.AddRange(UIViewDataFilterVMFactory.CreateMissingFilters(result));
			}

			return result;
		}
	}
}
