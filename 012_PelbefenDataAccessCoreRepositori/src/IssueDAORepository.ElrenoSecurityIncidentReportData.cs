/*
 * Builds security incident report rows from issues created within a date range, optionally
 * narrowed to given workflows and organisational units. Issues are loaded with query filters
 * ignored and without tracking. Each one is then mapped twice: to a report item, and to a domain
 * issue whose workflow decides which reference becomes the issue number. Rows are returned sorted
 * descending by that number.
 */
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain;
using Pelbefen.Domain.Entities.HelpDdesk;
using System.Linq.Dynamic.Core;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {

        public async Task<List<ELRENOSecurityIncidentItem>> GetELRENOSecurityIncidentReportData(
            string userId,
            DateTime dateFrom,
            DateTime dateTo,
            List<Guid> workflowIds,
            List<Guid> ouIds)
        {
            // The context is created for the given user and disposed when the method returns,
            // after all rows are loaded.
            using var context = _contextFactory.CreateDbContext(userId);
            var query = context.Issues.AsQueryable();


            // Both bounds are inclusive, so a dateTo at midnight leaves out issues created later
            // that same day.
            query = query.Where(x => x.CreatedAt >= dateFrom && x.CreatedAt <= dateTo);

            // A null or empty list applies no workflow filter; the same holds for the unit list
            // below.
            if (workflowIds?.Any() == true)
                query = query.Where(x => workflowIds.Contains(x.WorkflowId));

            if (ouIds?.Any() == true)
                query = query.Where(x => ouIds.Contains(x.EnovaOrganisationId));

            // IgnoreQueryFilters drops the context's global filters, so issues they would hide are
            // included.
            var data = await query
                .IgnoreQueryFilters()
                .AsNoTracking()
                .ToListAsync();

            MapperPerProfile mapper =
                new MapperPerProfile(MapperPerProfile.MapperProfile.Entity2Domain);

            List<ELRENOSecurityIncidentItem> items = new List<ELRENOSecurityIncidentItem>();

            foreach (IssueEF issue in data)
            {
                ELRENOSecurityIncidentItem model = issue.Map<ELRENOSecurityIncidentItem>();
                Issue domain = mapper.Map<Issue>(issue);

                // Issues without a CreatedElasticId count as registered via the web, all others
                // via the app.
                model.RegisteredBy =
                    issue.CreatedElasticId.IsNullOrEmpty()
                        ? RegisteredByConstants.Web
                        : RegisteredByConstants.App;

                // Both fraud workflow ids use FBIRefNumber, both security incident ids use
                // BRZTRefNumber, and every other workflow uses EnovaReference.
                if (domain.WorkflowId == WorkflowConstants.EconomicFraudeId ||
                    domain.WorkflowId == WorkflowConstants.EconomicFraudeId_XChange)
                {
                    model.IssueNumber = domain.FBIRefNumber;
                }
                else if (domain.WorkflowId == WorkflowConstants.SecurityIndentId ||
                         domain.WorkflowId == WorkflowConstants.SecurityIndentId_XChange)
                {
                    model.IssueNumber = domain.BRZTRefNumber;
                }
                else
                {
                    model.IssueNumber = domain.EnovaReference;
                }

                items.Add(model);
            }

            // Sorting runs in memory because IssueNumber is only set during the loop above.
            return items.OrderByDescending(x => x.IssueNumber).ToList();
        }
    }
}
