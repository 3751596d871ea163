using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.HelpDesk.Workflow;
using Pelbefen.Web.DTO.HelpDesk.Workflow.Queries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueApprovalDAORepository : CRUDDAORepository<IssueApproval, IssueApprovalEF>
    {

      public async Task<DataAccessResult<IssueApprovalWidgetDto>> GetAllAsync(GetIssueApprovalWidgetListQuery dataQuery)
      {
        IQueryable<IssueApprovalEF> entityRepository = _context.IssueApproval;
        if (dataQuery.IssueId != null)
          entityRepository = entityRepository.Where(x => x.IssueId == dataQuery.IssueId);
        if (dataQuery.TenantId != null)
          entityRepository = entityRepository.Where(x => x.TenantId == dataQuery.TenantId);
        if (dataQuery.AssignedToId != null)
          entityRepository = entityRepository.Where(x => x.AssignedToId == dataQuery.AssignedToId);
        if (dataQuery.ApprovalById != null)
          entityRepository = entityRepository.Where(x => x.ApprovalById == dataQuery.ApprovalById);

        var filterBuilder = new DataFilterBuilder<IssueApprovalEF>()
        .AddFilterProvider(new DataFilterBuilder<IssueApprovalEF>.FilterExpressionProvider(ExpressionBuilder.GetExpression))
        .AddSortProvider(new DataFilterBuilder<IssueApprovalEF>.SortExpressionProvider(ExpressionBuilder.GetSorts));
        ApplyFilterAndSorts(filterBuilder, dataQuery);
        return await base.GetAllAsync(entityRepository, dataQuery);
      }

    }
}
