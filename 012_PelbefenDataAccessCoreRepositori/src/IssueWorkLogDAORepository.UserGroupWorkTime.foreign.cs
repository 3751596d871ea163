using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.Web.DTO.Reports.ReportData;
using Pelbefen.Shared.Reports;
using System.Linq.Dynamic.Core;

#nullable disable warnings
namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueWorkLogDAORepository : CRUDDAORepository<IssueWorkLog, Pelbefen.DataAccess.Entities.Models.IssueWorkLogEF>
    {
        public async Task<DataAccessResult<ReportUnitTypeDataDto>> GetSumWorktimeGroupedsByUserGroupsDataAsync(List<WorkLogDataAccessLevel> accessLevels, Guid? userId, DataQuery dataQuery, string column, EReportUnitType unitType, string unitTypeMask)
        {
            // An empty column name falls back to WorkTime, so the sum is over logged work time by
            // default.
            if (string.IsNullOrEmpty(column)) column = nameof(IssueWorkLog.WorkTime);

            var columnAccessor = column.CreatePropertyAccessor<IssueWorkLogEF, int>();
            var query = this.CreateBaseQueryForGetAll(accessLevels);
            var dataFilterBuilder = new DataFilterBuilder<IssueWorkLogEF>();
            ApplyHorizonFilter(dataFilterBuilder, userId);
            // The filter builder is applied to the request before ApplyDataQuery, so the horizon
            // restriction from ApplyHorizonFilter is part of the query that runs.
            dataFilterBuilder.BuildAndApply(dataQuery.DataSourceRequest);
            query = query.ApplyDataQuery(dataQuery);

            // Each entry counts toward the ticket's assigned group only when the logging person is
            // a member of it; otherwise it goes to the person's primary group, which is null if
            // there is none.
            var timeEntriesData = await query
                .Select(x => new
                {
                    AssigneeGroup = x.Issue.AssigneeGroupId.HasValue && x.Issue.AssigneeGroup.UserGroupMember.Any(y => y.PersonId == x.PersonId)
                        ? x.Issue.AssigneeGroup.Name
                        : x.Person.UserGroupMember.Where(m => m.UserGroup.GroupType == EUserGroupType.Primary).FirstOrDefault().UserGroup.Name,
                    Time = columnAccessor(x),
                    AssigneePerson = x.Person.FirstName + " " + x.Person.LastName + " (" + x.Person.UserIdentity.FirstOrDefault().UserLogin.FirstOrDefault().Username + ")"
                })
                .ToListAsync();

            var reportData = new List<ReportDataDto>();
            timeEntriesData.ForEach(x => reportData.Add(new ReportDataDto
            {
                CategoryField = x.AssigneeGroup,
                Field = x.AssigneePerson,
                Data = x.Time
            }));

            // Grouping runs group first, then person, so each result row is one person's total
            // within one group; a person who logged time under two groups gets two rows.
            var groupByFields = new List<Func<ReportDataDto, string>> { x => x.CategoryField, x => x.Field };
            var groupedData = reportData.GroupByMany(groupByFields.ToArray());

            var reportResult = new List<ReportUnitTypeDataDto>();

            foreach (var group1 in groupedData)
            {
                foreach (var group2 in group1.Subgroups.ToList())
                {
                    // Values are summed as double before conversion, so an int total cannot
                    // overflow here. The conversion then rounds to 2 decimals.
                    var time = group2.Items.ToListDynamic().Sum(x => (double)((ReportDataDto)x).Data);
                    reportResult.Add(new ReportUnitTypeDataDto
                    {
                        CategoryField = group1.Key,
                        Field = group2.Key,
                        Data = ReportHelper.ConvertWorkTime(time, unitType, unitTypeMask, 2)
                    });
                }
            }

            var result = new DataAccessResult<ReportUnitTypeDataDto>(reportResult);
            // The total count is set to zero, not to the row count.
            result.SetTotalCount(0);
            return result;
        }
    }
}
