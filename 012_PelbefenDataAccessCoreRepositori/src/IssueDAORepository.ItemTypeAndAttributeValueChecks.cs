/*
 * Answers yes/no questions about one issue through its related records: whether any links a
 * configuration item of the given types, or holds an attribute value for a definition that is, or
 * is not, in a given set of dictionary ids or strings. Each method filters on the issue id and
 * ends in AnyAsync, so an unknown issue id gives false.
 */
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Transactions;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        /// <summary>
        /// True only if some relation has a configuration item whose type id is in the list;
        /// relations with no item are skipped, and an empty list gives false.
        /// </summary>
        public async Task<bool> HasConfigurationItemTypesAsync(Guid issueId, List<Guid> ciTypeIds)
        {
            var repository = GetEntityRepository();
            return await repository
                .Where(x => x.Id == issueId
                    && x.IssueRelationIssue.Any(ir => ir.ConfigurationItemId.HasValue && ciTypeIds.Contains(ir.ConfigurationItem.CIType.Id)))
                .AnyAsync();
        }
        
        /// <summary>
        /// Null dictionary ids never match, so values for this definition that are empty do not
        /// count.
        /// </summary>
        public async Task<bool> HasAttributeValuesAsync(Guid issueId, Guid attributeId, List<Guid> values)
        {
            var repository = GetEntityRepository();
            return await repository
                .Where(x => x.Id == issueId
                    && x.IssueRelationIssue.Any(ir => ir.AttributeValues
                        .Any(x => x.DefinitionId == attributeId && x.DictionaryValueId.HasValue && values.Contains(x.DictionaryValueId.Value))))
                .AnyAsync();
        }
        /// <summary>
        /// Null or empty strings are excluded before the list check.
        /// </summary>
        public async Task<bool> HasStringAttributeValuesAsync(Guid issueId, Guid attributeId, List<string> values)
        {
            var repository = GetEntityRepository();
            return await repository
                .Where(x => x.Id == issueId
                    && x.IssueRelationIssue.Any(ir => ir.AttributeValues
                        .Any(x => x.DefinitionId == attributeId && !string.IsNullOrEmpty(x.StringValue) && values.Contains(x.StringValue))))
                .AnyAsync();
        }

        /// <summary>
        /// True if at least one stored value lies outside the set, not if none lies inside it: with
        /// values {A} and stored {A, B}, B makes this true. No stored value for the definition
        /// gives false.
        /// </summary>
        public async Task<bool> HasNotAttributeValuesAsync(Guid issueId, Guid attributeId, List<Guid> values)
        {
            var repository = GetEntityRepository();
            return await repository
                .Where(x => x.Id == issueId
                    && x.IssueRelationIssue.Any(ir => ir.AttributeValues
                        .Any(x => x.DefinitionId == attributeId && x.DictionaryValueId.HasValue && !values.Contains(x.DictionaryValueId.Value))))
                .AnyAsync();
        }

        /// <summary>
        /// The plain Any check is already implied by the second Any. An empty list makes any
        /// non-empty string match.
        /// </summary>
        public async Task<bool> HasNotStringAttributeValuesAsync(Guid issueId, Guid attributeId, List<string> values)
        {
            var repository = GetEntityRepository();
            return await repository
                .Where(x => x.Id == issueId
                    && x.IssueRelationIssue.Any() == true
                    && x.IssueRelationIssue.Any(ir => ir.AttributeValues
                        .Any(x => x.DefinitionId == attributeId && !string.IsNullOrEmpty(x.StringValue) && !values.Contains(x.StringValue))))
                .AnyAsync();
        }
    }
}
