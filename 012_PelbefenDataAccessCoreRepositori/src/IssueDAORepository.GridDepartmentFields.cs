/*
 * Fills the issue-department columns of an inline issue grid. For each visible column key carrying
 * the department prefix, it matches issue attribute values by issue and definition name, then
 * writes their comma-joined text into each row's Values dictionary.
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

	public async Task AddIssueDepartmentFieldsAsync(List<IssueGridInlineDto> entities, List<string> visibleColumns, List<Guid> issueIds)
	{
		// Only columns with this prefix are handled; with none, no query is built and rows stay
		// untouched.
		var otherAttributedFieldsVisible = visibleColumns.Where(x => x.StartsWith("Values.CustomDataSource_IssueDepartment_")).ToList();
		if (otherAttributedFieldsVisible.Any())
		{
			// This is a deferred query, so nothing runs here; each row below narrows it by issue
			// id and attribute name.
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
				// For "Values.CustomDataSource_IssueDepartment_Region" this yields "Region", the
				// definition name to match.
				var departmentAttributeName = attributedField.Substring("Values.CustomDataSource_IssueDepartment_".Length, attributedField.Length - "Values.CustomDataSource_IssueDepartment_".Length);
				// The same example yields the dictionary key
				// "CustomDataSource_IssueDepartment_Region".
				var fieldToSet = attributedField.Substring("Values.".Length, attributedField.Length - "Values.".Length);
				foreach (var issue in entities)
				{
					if (issue.Values == null)
						issue.Values = new Dictionary<string, string>();
					// Add throws if a row already holds this key, so a second call on the same
					// rows fails.
					issue.Values.Add(fieldToSet, attributeValues.Where(x => x.IssueId == issue.Id && x.AttributeName == departmentAttributeName).Select(x => x.Value).JoinNonEmpty(", "));
				}
			}
		}
	}
}
