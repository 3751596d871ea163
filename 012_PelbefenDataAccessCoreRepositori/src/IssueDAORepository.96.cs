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
		if (visibleColumns.Any(x => x.StartsWith("Values.")))
		{
			var userDeffinedAttributes = attributes.Where(x => !x.SystemAttributeCode.HasValue).Select(x => x.Id).ToList();
			var issueIds = entities.Select(x => x.Id).ToList();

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
							: x.DataType == AttributeDataType.Dictionary
								? x.DictionaryValue.FullPathValue ?? x.DictionaryValue.Value
								: x.DataType == AttributeDataType.LongText
									? x.StringValue
									: x.DataType == AttributeDataType.Numeric
										? x.NumericValue.ToString()
										: x.DataType == AttributeDataType.Decimal
											? x.DecimalValue.ToString()
											: x.DataType == AttributeDataType.Text
												? x.StringValue
												: ""
				}).ToListAsync();

			// Values of system attributes are dropped after loading, so only user-defined
			// attributes get columns. The database filter only checks that the definition name
			// matches a visible column.
			attributeValueList.RemoveAll(x => !userDeffinedAttributes.Contains(x.AttributeDefinitionId));
			var attributeValuesAggregated = attributeValueList
				.GroupBy(x => new { x.ParentId, x.AttributeDefinitionId })
				.Select(x => new
				{
					ParentId = x.Key.ParentId,
					AttributeName = attributes.Where(a => a.Id == x.Key.AttributeDefinitionId).Select(a => a.Name).FirstOrDefault() ?? String.Empty,
					Value = x.Count() > 1 ? x.Select(y => y.Value).JoinNonEmpty(", ") : x.Select(y => y.Value).FirstOrDefault() ?? String.Empty
				}).ToList();
			entities.ForEach(issue =>
			{
				// Assigning here replaces any Values dictionary the issue already had. An issue
				// with no matching values gets an empty dictionary rather than keeping its old
				// one.
				issue.Values = attributeValuesAggregated.Where(x => x.ParentId == issue.Id).ToDictionary(x => x.AttributeName, x => x.Value);
			});
		}
	}

	public async Task AddIssueDepartmentFieldsAsync(List<IssueGridInlineDto> entities, List<string> visibleColumns, List<Guid> issueIds)
	{
		var otherAttributedFieldsVisible = visibleColumns.Where(x => x.StartsWith("Values.CustomDataSource_IssueDepartment_")).ToList();
		if (otherAttributedFieldsVisible.Any())
		{
			// This query is not materialised. Each issue in the inner loop runs it again against
			// the database, so the round trips are the number of visible department columns times
			// the number of issues.
			var attributeValues = _context.IssueAttributeValue
				.Where(x => issueIds.Contains(x.ParentId) && x.Definition.SystemAttributeCode == SystemAttributeCode.IssueDepartment)
				.Select(x => new
				{
					IssueId = x.ParentId,
					Value = x.StringValue,
					AttributeName = x.Definition.Name
				});

			foreach (var attributedField in otherAttributedFieldsVisible)
			{
				// The remainder after the prefix is the department attribute name to match. For
				// "Values.CustomDataSource_IssueDepartment_Region" it is "Region", and the stored
				// field is "CustomDataSource_IssueDepartment_Region".
				var departmentAttributeName = attributedField.Substring("Values.CustomDataSource_IssueDepartment_".Length, attributedField.Length - "Values.CustomDataSource_IssueDepartment_".Length);
				var fieldToSet = attributedField.Substring("Values.".Length, attributedField.Length - "Values.".Length);
				foreach (var issue in entities)
				{
					if (issue.Values == null)
						issue.Values = new Dictionary<string, string>();
					// Dictionary.Add throws if the key already exists. The key is the column name
					// without the "Values." prefix, so the same department column listed twice in
					// visibleColumns would fail here. The same happens if an earlier step already
					// stored that key.
					issue.Values.Add(fieldToSet, attributeValues.Where(x => x.IssueId == issue.Id && x.AttributeName == departmentAttributeName).Select(x => x.Value).JoinNonEmpty(", "));
				}
			}
		}
	}
}
