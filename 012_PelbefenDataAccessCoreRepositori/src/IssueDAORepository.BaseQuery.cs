using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class IssueDAORepository : CRUDDAORepository<Domain.Entities.HelpDdesk.Issue, IssueEF>
{
    /// <summary>
    /// The shared issue query for callers that pass only the user, the "my issues" flag and the
    /// access levels; BasicIssueQuery loads the rest of what the full base query needs.
    /// </summary>
    private Task<IQueryable<IssueEF>> CreateBaseQueryForGetAll(DataQuery dataQuery, Guid? userId = null, bool myIssues = false, List<IssueDataAccessLevel>? accessLevels = null)
        => BasicIssueQuery(dataQuery, userId, myIssues, accessLevels);
}
