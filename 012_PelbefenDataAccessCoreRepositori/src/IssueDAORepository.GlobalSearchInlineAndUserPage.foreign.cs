using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System.Linq.Dynamic.Core;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        
        /// <summary>
        /// With isPermitted, matches issues linked to any active, undeleted person with a full
        /// name; otherwise only to members of the user's own groups.
        /// </summary>
        public async Task<DataAccessResult<IssueGlobalSearchInlineDto>> GetAllGlobalSearchInline(DataQuery dataQuery, Guid? userId, bool myIssues, List<IssueDataAccessLevel> accessLevels, bool isPermitted)
        {
            var findpersonIds = new List<Guid>();
            var attributeContainingpersonIds = await _context.FormAttribute
                .Where(x=> x.Attribute.AttributeLookupType.SystemTypeCode == AttributeLookupTypeCode.Person)
                .Select(c => c.AttributeId).ToListAsync();

            if (isPermitted)
            {
                findpersonIds = await _context.Person.Where(x=>x.GivenName != null && x.Surname != null && x.Deleted == false && x.Status == PersonStatusCode.Active).Select(x => x.Id).ToListAsync();
            } 
            else
            {
                var user = await _context.Person.Include(x => x.UserGroupMember).FirstOrDefaultAsync(x => x.Id == userId);
                // An unknown user gets an empty result rather than an error.
                if (user == null)
                    return new DataAccessResult<IssueGlobalSearchInlineDto>();

                var teamMemberIds = user.UserGroupMember.Select(x => x.UserGroupId).ToList();

                findpersonIds = await _context.UserGroupMember
                .Where(x => teamMemberIds.Contains(x.UserGroupId) && x.Deleted == false)
                .Select(x => x.PersonId).ToListAsync();
            }

            // Only issue attribute values that parse as a person id are compared, so every such
            // value must be a valid Guid string or the parse fails.
            var issueIdsAsAssignee = await _context.EntityAttributeValue
                .Where(x => x.Deleted == false && attributeContainingpersonIds.Contains((Guid)x.AttributeId) && x.EntityId != null && findpersonIds.Contains(Guid.Parse(x.AttributeValue)))
                .Select(x => (Guid)x.EntityId).Distinct().ToListAsync();

            var issueIds = issueIdsAsAssignee.Distinct().ToList();

            // Passes no attribute definitions, no relation contexts and no group ids, so the base
            // query is built without them.
            var query = await CreateBaseQueryForGetAll(dataQuery, new List<AttributeDefinitionEF>(), null, null, userId, myIssues, accessLevels, null);

            // A Number search keeps the SearchId rows instead of the Base/Search1/Search2 rows.
            if (dataQuery.SearchType != SearchType.Number)
                query = query.Where(c =>
                    c.QueryType == TipQueryType.Base ||
                    c.QueryType == TipQueryType.Search1 ||
                    c.QueryType == TipQueryType.Search2);
            else
                query = query.Where(c => c.QueryType == TipQueryType.SearchId);

            // An issue passes if one of its person-attribute values names a person found above, or
            // if the request's quickFilter is "myCase", which lets every row through that filter.
            var query1 = query.Where(c => issueIds.Contains(c.Id) || dataQuery.GetFilterValue("quickFilter") == "myCase");
            return await ToResult.QueryableListAsyncWithNavigational(query1, dataQuery, _mapper);
        }
        /// <summary>
        /// Lists issues for one user as a page, with access-level filtering applied after the base
        /// query and before paging and mapping.
        /// </summary>
        public async Task<DataAccessResult<Issue>> GetAll(DataQuery dataQuery, Guid? userId, bool myIssues, List<IssueDataAccessLevel> accessLevels)
        {
            var attributeDefinitionIds = await _context.FormAttribute.Select(c => c.Attribute).ToListAsync();

            var relationContextAssignee = await _context.IssueRelationContext.FirstOrDefaultAsync(x => x.SystemCode == IssuePersonRelationContextCode.Assignee);
            var relationContextObserver = await _context.IssueRelationContext.FirstOrDefaultAsync(x => x.SystemCode == IssuePersonRelationContextCode.Observer);

            var me = _context.Person.Include(x => x.UserGroupMember).FirstOrDefault(x => x.Id == userId);

            // Null when userId is null or matches no person; the base query then gets no group
            // ids.
            var myGroupIds = me?.UserGroupMember?.Select(x => x.UserGroupId).ToList();

            var query = await CreateBaseQueryForGetAll(dataQuery, attributeDefinitionIds, relationContextObserver, relationContextAssignee, userId, myIssues, accessLevels, myGroupIds);

            // Access levels are applied to the already built base query, so both steps restrict
            // the result.
            var query1 = await FilterByAccessLevel(query, userId, accessLevels);

            return await ToResult.QueryableListAsyncWithNavigational(query1, dataQuery, _mapper);
        }

        }
    }
