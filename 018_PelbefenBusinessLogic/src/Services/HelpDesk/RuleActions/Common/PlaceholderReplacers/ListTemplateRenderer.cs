using System.Text;
using System.Text.RegularExpressions;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common.PlaceholderReplacers
{
	/// <summary>
	/// Shared list template rendering logic for iterating collections with row/alternating row patterns
	/// </summary>
	public static class ListTemplateRenderer
	{
		/// <summary>
		/// Renders a list template with $SectionName.Begin ... $Row.Begin/End ... $AlternativeRow.Begin/End ... $SectionName.End pattern
		/// </summary>
		/// <typeparam name="TItem">The type of items to iterate</typeparam>
		/// <param name="text">The template text</param>
		/// <param name="sectionName">The section name (e.g., "Membership", "LockerReservation")</param>
		/// <param name="items">The items to iterate over</param>
		/// <param name="renderItemAsync">Function to render each item with its pattern, the item and its index</param>
		/// <param name="renderWithoutSectionAsync">Function to replace placeholders when no section is found</param>
		/// <returns>The rendered template</returns>
		public static async Task<string> RenderListTemplateAsync<TItem>(
			string text,
			string sectionName,
			List<TItem> items,
			Func<string, TItem, int, Task<string>> renderItemAsync,
			Func<string, Task<string>> renderWithoutSectionAsync)
		{
			if (string.IsNullOrEmpty(text))
				return string.Empty;

			var result = text;

			// Check for section pattern: $SectionName.Begin ... $SectionName.End
			var pattern = new Regex(@$"\${sectionName}\.Begin[^`]*\${sectionName}\.End");
			var match = pattern.Match(result);

			if (match.Success)
			{
				var fullMatch = match.Value;
				var innerPattern = fullMatch.Replace($"${sectionName}.Begin", "").Replace($"${sectionName}.End", "");

				var builder = new StringBuilder();
				var rowPattern = new Regex(@"\$Row\.Begin[^`]*\$Row\.End");
				var altRowPattern = new Regex(@"\$AlternativeRow\.Begin[^`]*\$AlternativeRow\.End");
				// Alternating rows are used only when both row blocks exist; otherwise the whole
				// section body is repeated for each item.
				if (rowPattern.IsMatch(innerPattern) && altRowPattern.IsMatch(innerPattern))
				{
					var rowMatch = rowPattern.Match(innerPattern);
					var alternativeRowMatch = altRowPattern.Match(innerPattern);

					var patternRow = rowMatch.Value.Replace("$Row.Begin", "").Replace("$Row.End", "");
					var patternAlternativeRow = alternativeRowMatch.Value.Replace("$AlternativeRow.Begin", "").Replace("$AlternativeRow.End", "");

					for (int i = 0; i < items.Count; i++)
					{
						// Even indexes (0, 2, 4) use Row and odd ones use AlternativeRow.
						var p = i % 2 == 0 ? patternRow : patternAlternativeRow;
						builder.Append(await renderItemAsync(p, items[i], i));
					}
				}
				else
				{
					for (int i = 0; i < items.Count; i++)
					{
						// Any Row or AlternativeRow markers around a single block are left in the
						// repeated text unchanged.
						builder.Append(await renderItemAsync(innerPattern, items[i], i));
					}
				}

				// An empty items list removes the whole section, markers included.
				result = result.Replace(fullMatch, builder.ToString());
				return result;
			}

			// No section pattern found, replace without section
			return await renderWithoutSectionAsync(result);
		}
	}
}
