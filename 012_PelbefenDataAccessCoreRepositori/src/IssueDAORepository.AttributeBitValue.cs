/*
 * Reads one boolean attribute value of an issue by querying the issue entity set, projecting each
 * issue to the matching attribute's bit value, and awaiting the first result.
 */
using Kendo.Mvc.UI;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Npgsql;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Specifications.Issues;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using System.Linq.Expressions;
using IssueAccessibleSpecification = Pelbefen.Domain.Specifications.Issues.IssueAccessibleSpecification;
using ReservationDto = Pelbefen.Web.DTO.HelpDesk.Issue.ReservationDto;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{
    /// <summary>
    /// The whole projection runs as one query. If no issue has this id, the outer
    /// FirstOrDefaultAsync returns null. If several attribute values share the definition id, the
    /// first one returned wins, and no ordering is applied.
    /// </summary>
    public async Task<bool?> GetAttributeBitValue(Guid issueId, Guid attributeId)
        => await GetEntityRepository()
            .Where(x => x.Id == issueId)
            .Select(x => x.AttributeValues
                .Where(a => a.DefinitionId == attributeId)
                .Select(a => a.BitValue)
                .FirstOrDefault())
            .FirstOrDefaultAsync();
}
