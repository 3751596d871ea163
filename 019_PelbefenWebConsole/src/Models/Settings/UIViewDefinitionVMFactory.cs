/*
 * Builds a new view definition for a view code, marked as user-defined and default. Its
 * DataFilters are seeded with every filter that code supports, and an unknown code leaves the list
 * empty.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings
{
	public class UIViewDefinitionVMFactory
	{
		public static UIViewDefinitionVM CreateForViewCode(string viewCode, UIViewType viewType)
		{
			var result = new UIViewDefinitionVM
			{
				IsUserDefined = true,
				IsDefault = true,
				ViewCode = viewCode,
				ViewType = viewType,
			};
			result.DataFilters.AddRange(UIViewDataFilterVMFactory.CreateFiltersForViewCode(viewCode));
			return result;
		}
	}

}
