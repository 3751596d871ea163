/*
 * Base for replacers that put an item's fields and attribute values into template text. A
 * subclass's Replace loads the item and the attribute definitions. Its ReplaceText then fills the
 * fixed fields and calls ReplaceAttributes, which formats each value by its control type and looks
 * up dictionary entries through the repository. ReplaceSeparatedPlaceholder joins a list of values
 * using a separator written inside the placeholder itself.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using System.Text.RegularExpressions;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common.PlaceholderReplacers
{
	public abstract class BasePlaceholderReplacer<TItem>(DAOContext context) where TItem : class
	{
		protected DAOContext _context { get; private set; } = context;
		public abstract Task<string> Replace(string prefix, string text, Guid? itemId);

		protected abstract Task<string> ReplaceText(string prefix, string text, List<AttributeDefinition> attributes, TItem item, string baseUrl);
		protected async Task<string> ReplaceAttributes(string text, string prefix, IEnumerable<AttributeDefinition> attributes, IEnumerable<AttributeValue> values, bool replaceWithoutPrefix = false)
		{
			string result = text;
			foreach (var att in attributes)
			{
				// If the value is missing, or the values sequence is null, stringVal stays empty,
				// so the placeholder is removed rather than left in the text.
				var val = values?.FirstOrDefault(x => x.AttributeId == att.Id);
				var stringVal = string.Empty;
				if (val is not null)
				{
					// Date, time and date-time controls are checked before the data type; any
					// other value falls back in the order bit, number, string.
					if (att.ControlType == AttributeControlType.DateTime)
						stringVal = val.DateTimeValue?.ToString("yyyy-MM-dd HH:mm") ?? "";
					else if (att.ControlType == AttributeControlType.Date)
						stringVal = val.DateTimeValue?.ToString("yyyy-MM-dd") ?? "";
					else if (att.ControlType == AttributeControlType.Time)
						stringVal = val.DateTimeValue?.ToString("HH:mm") ?? "";
					else if (att.DataType == AttributeDataType.DictionaryValue)
						stringVal = await GetDictionaryValue(att.DictionaryDefinitionId, val.DictionaryValueId);
					else
					{
						stringVal = val.BitValue?.ToString() ?? val.NumericValue?.ToString() ?? val.StringValue ?? "";
					}
				}
				// A placeholder is the prefix, the attribute name and a closing brace: prefix
				// "{Location." and name "Floor" match "{Location.Floor}".
				result = result.Replace(prefix + att.Name + "}", stringVal);
				// When this flag is set, the bare form "{Floor}" is replaced as well.
				if (replaceWithoutPrefix)
					result = result.Replace("{" + att.Name + "}", stringVal);
			}
			return result;
		}

		protected async Task<string> GetDictionaryValue(Guid? id, Guid? valueId)
		{
			if (id is not null && valueId is not null)
			{
				// The definition is loaded with its Values, so the lookup below can search them.
				var def = (await _context.DictionaryDefinitionRepository.GetAsync(id.Value, new DataQuery().AddWith("Values"))).Data
				.FirstOrDefault();
				return def?.Values.FirstOrDefault(x => x.Id == valueId)?.Value ?? string.Empty;
			}
			return string.Empty;
		}

		protected static string ReplaceSeparatedPlaceholder(string result, string prefix, string placeholderName, IEnumerable<string> values)
		{
			if (!result.Contains(prefix + placeholderName))
				return result;
			// The group captures the text between single quotes as the separator: "', '}" gives a
			// comma and a space, and a literal \n gives an HTML line break.
			var matches = Regex.Matches(result, Regex.Escape(prefix) + Regex.Escape(placeholderName) + @"'(.*?)'\}");
			foreach (var m in matches.Where(x => x.Success))
			{
				var separator = m.Groups[1].Value == "\\n" ? "<br/>" : m.Groups[1].Value;
				result = result.Replace(m.Value, string.Join(separator, values));
			}
			return result;
		}
	}
}
