/*
 * Fills LocationStructure placeholders in template text. Replace loads the location by id with its
 * attribute values, reads the attribute definitions that have no system code, and reads the base
 * URL. ReplaceText then substitutes the name, path and description, hands ManagedBy placeholders
 * to the person replacer, and finishes with the attribute values.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common.PlaceholderReplacers
{
	public class LocationStructurePlaceholderReplacer(DAOContext context) : BasePlaceholderReplacer<LocationStructure>(context)
	{
		public override async Task<string> Replace(string prefix, string text, Guid? itemId)
		{
			var dq = BuildAssetGetDataQuery(text);
			LocationStructure? item = null;
			if (itemId.HasValue)
			{
				item = (await _context.LocationStructureRepository.GetAsNoTrackingAsync(new List<Guid>() { itemId.Value }, dq)).Data
						.FirstOrDefault();
			}
			// Definitions that have a system code are dropped, so ReplaceAttributes handles only
			// those without one.
			var attributes = (await _context.AttributeDefinitionDAORepository.GetAllAsNoTrackingAsync(1, 105, new DataQuery())).Data
				.Where(x => x.SystemAttributeCode == null).ToList();
			var url = await _context.Configuration.GetValueByKey(ConfigurationKey.BaseURL);
			return await ReplaceText(prefix, text, attributes, item, url);
		}
		protected override async Task<string> ReplaceText(string prefix, string text, List<AttributeDefinition> attributes, LocationStructure item, string baseUrl)
		{
			string result = text.Replace(prefix + "Name}", item?.Name ?? "")
				.Replace(prefix + "FullPathName}", item?.FullPathName ?? "")
				.Replace(prefix + "Description}", item?.Description ?? "");

			if (result.Contains(prefix + "ManagedBy"))
			{
				// The nested prefix, such as "{Location.ManagedBy.", lets the person replacer
				// handle only the manager's fields; a null item passes a null id.
				result = await new PersonPlaceholderReplacer(_context).Replace(prefix + "ManagedBy.", result, item?.ManagedById);
			}
			// The bare form, such as "{Location}", is replaced with the location name.
			result = result.Replace(prefix + "}", item?.Name ?? "");

			result = await ReplaceAttributes(result, prefix, attributes, item?.AttributeValues, false);
			return result;
		}

		private static DataQuery BuildAssetGetDataQuery(string text)
		{
			var dq = new DataQuery();

			// Loads the attribute values with their definitions, so ReplaceAttributes can read
			// them from the item.
			dq.AddWith("AttributeValues.Definition");
			return dq;
		}
	}
}
