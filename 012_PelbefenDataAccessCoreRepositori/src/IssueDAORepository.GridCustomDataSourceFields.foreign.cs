/*
 * Fills each grid row's Values dictionary with the values of its user-defined attributes. Only
 * columns named "Values." plus a definition name are loaded, in one query for all rows. Each value
 * is turned into text according to its data type. Values with the same row and definition are
 * merged into one string, which is stored under the definition's name. Rows are changed in place,
 * and nothing happens when no such column is visible.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Contexts;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class IssueDAORepository
	: CRUDDAORepository<Issue, IssueEF>
{
	public async Task AddCustomDataSourceIssueFieldsAsync(List<IssueGridInlineDto> entities, List<string> visibleColumns, List<AttributeDefinitionEF> attributes)
	{
		// When no visible column starts with "Values.", the rows keep whatever Values they already
		// had.
		if (visibleColumns.Any(x => x.StartsWith("Values.")))
		{
			// Definitions with no SystemAttributeCode count as user-defined; their ids decide
			// which loaded values are kept below.
			var userDeffinedAttributes = attributes.Where(x => !x.SystemAttributeCode.HasValue).Select(x => x.Id).ToList();
			var issueIds = entities.Select(x => x.Id).ToList();

			// Each value becomes a string in the database projection. Bit values give "True" or
			// "False", and dates use the "yyyy-MM-dd HH:mm:ss" format. Dictionary values use
			// FullPathValue and fall back to Value when it is null. Null numeric or date fields
			// give their default, so a missing date reads as the minimum date.
			var attributeValueList = await _context.IssueAttributeValue
				.AsNoTracking()
				.Where(x => issueIds.Contains(x.ParentId) && visibleColumns.Contains("Values." + x.Definition.Name))
				.Select(x => new
				{
					ParentId = x.ParentId,
					AttributeDefinitionId = x.DefinitionId,
					Value = x.DataType == AttributeDataType.Bit
						? x.BitValue.GetValueOrDefault().ToString()
						: x.DataType == AttributeDataType.DateTime
							? x.DateTimeValue.GetValueOrDefault().ToString("yyyy-MM-dd HH:mm:ss")
							: x.DataType == AttributeDataType.DictionaryValue
								? x.DictionaryValue.FullPathValue ?? x.DictionaryValue.Value
								: x.DataType == AttributeDataType.String
									? x.StringValue
									: x.DataType == AttributeDataType.Numeric
										? x.NumericValue.ToString()
										: x.DataType == AttributeDataType.Decimal
											? x.DecimalValue.ToString()
											: x.DataType == AttributeDataType.String
												? x.StringValue
												: ""
				}).ToListAsync();

			// Values of system attributes are dropped after loading, so only user-defined
			// attributes get columns. The database filter only checks that the definition name
			// matches a visible column.
			attributeValueList.RemoveAll(x => !userDeffinedAttributes.Contains(x.AttributeDefinitionId));
			// Several values for one row and definition are joined with ", ", so dictionary values
			// "A" and "B" give "A, B". A definition missing from attributes gets an empty name.
			var attributeValuesAggregated = attributeValueList
				.GroupBy(x => new { x.ParentId, x.AttributeDefinitionId })
				.Select(x => new
				{
					ParentId = x.Key.ParentId,
					AttributeName = attributes.Where(a => a.Id == x.Key.AttributeDefinitionId).Select(a => a.Name).FirstOrDefault() ?? String.Empty,
					Value = x.Count() > 1 ? x.Select(y => y.Value).JoinNonEmpty(", ") : x.Select(y => y.Value).FirstOrDefault() ?? String.Empty
				}).ToList();
			// The attribute name becomes the dictionary key, so each row should have only one
			// definition with a given name among its values.
			entities.ForEach(issue =>
			{
				// Assigning here replaces any Values dictionary the issue already had. An issue
				// with no matching values gets an empty dictionary rather than keeping its old
				// one.
				issue.Values = attributeValuesAggregated.Where(x => x.ParentId == issue.Id).ToDictionary(x => x.AttributeName, x => x.Value);
			});
		}
	}
}
