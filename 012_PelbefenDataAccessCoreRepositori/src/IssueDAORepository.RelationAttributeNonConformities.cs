/*
 * Two async queries check whether an issue's related issues carry attribute values, one against an
 * allowed list for a definition and one for any value at all.
 */
using System.Security;
using AutoMapper;
using AutoMapper.QueryableExtensions;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using System.Linq.Dynamic.Core;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.DataAccess.Core.Services.ReportFilters;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Kendo.Mvc.Extensions;

namespace Pelbefen.DataAccess.Core.Repositories
{
	public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
	{
		/// <summary>
		/// Returns false when no issue matches issueId; null or empty stored strings never count,
		/// so an empty list flags any non-empty value for that definition.
		/// </summary>
		public async Task<bool> CheckIssueRelationAttributeDefinitionNonConformaties(Guid issueId, Guid attributeId, List<string> values)
		{		
			return await GetEntityRepository().Where(x => x.Id == issueId
						&& x.IssueRelationIssue.Any(y => y.AttributeValues.Any(x => 
							x.DefinitionId == attributeId && !string.IsNullOrEmpty(x.StringValue) && !values.Contains(x.StringValue))))
						.AnyAsync();
		}

		/// <summary>
		/// Ignores definitions and values, returning true once any related issue has a single
		/// attribute value.
		/// </summary>
		public async Task<bool> CheckIssueRelationAttributeDefinitionNonConformaties(Guid issueId)
		{
			return await GetEntityRepository().Where(x => x.Id == issueId
						&& x.IssueRelationIssue.Any(y => y.AttributeValues.Any()))
						.AnyAsync();
		}

	}
}
