using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared.DataFilters;

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{
/// <summary>
/// Narrows the issue query by the difference between the two attribute values chosen in the filter,
/// using the operator held in issueFilter.Operator. Returns the query unchanged when attributes is
/// null.
/// </summary>
private IQueryable<IssueEF> GetDateDifferenceConditionQuery(IQueryable<IssueEF> query, IssueDataFilter issueFilter, List<AttributeDefinitionEF> attributes)
    {
        if (attributes == null)
        {
            return query;
        }

        // FirstOrDefault yields null when no attribute matches the id, and that null is passed on
        // to the comparison helpers.
        var leftSubstractionAttribtue = attributes.FirstOrDefault(x => x.Id == issueFilter.LeftSubstractionAttributeId);
        var rightSubstractionAttribtue = attributes.FirstOrDefault(x => x.Id == issueFilter.RightSubstractionAttributeId);

        // Operators are matched as exact strings; any other value, including null, leaves the
        // query unfiltered.
        if (issueFilter.Operator == "=")
        {
            query = GetDateDifferenceEqualConditionQuery(query, issueFilter, leftSubstractionAttribtue, rightSubstractionAttribtue);
        }
        else if (issueFilter.Operator == "<")
        {
            query = GetDateDifferenceLessConditionQuery(query, issueFilter, leftSubstractionAttribtue, rightSubstractionAttribtue);
        }
        else if (issueFilter.Operator == ">")
        {
            query = GetDateDifferenceGreaterConditionQuery(query, issueFilter, leftSubstractionAttribtue, rightSubstractionAttribtue);
        }
        else if (issueFilter.Operator == "<=")
        {
            query = GetDateDifferenceLessOrEqualConditionQuery(query, issueFilter, leftSubstractionAttribtue, rightSubstractionAttribtue);
        }
        else if (issueFilter.Operator == ">=")
        {
            query = GetDateDifferenceGreaterOrEqualConditionQuery(query, issueFilter, leftSubstractionAttribtue, rightSubstractionAttribtue);
        }
        return query;
    }
}
