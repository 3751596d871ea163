/*
 * Reads issue approvals for two list views. The widget list starts from the approval set and adds
 * one SQL filter for each of issue, tenant, assignee and approver that the query sets. The grid
 * list first loads every approval with its issue, approver and assignee, then narrows them by
 * issue and tenant. Each method passes the narrowed sequence and the query object to a base
 * repository method, which builds the result.
 */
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
        // Starts from every approval. Each Where below is added only when its query field is
        // non-null, so the set filters combine with AND. A query with all four ids null leaves the
        // sequence unfiltered.
        IQueryable<IssueApprovalEF> entityRepository = _context.IssueApproval;
        if (dataQuery.IssueId != null)
          entityRepository = entityRepository.Where(x => x.IssueId == dataQuery.IssueId);
        // Example: with IssueId and TenantId both set, only approvals whose IssueId and TenantId
        // both match remain.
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
        // The base call receives the narrowed query and the full dataQuery. Any paging or shaping
        // of the result is done there.
        return await base.GetAllAsync(entityRepository, dataQuery);
      }

      public async Task<DataAccessResult<IssueApprovalGridInlineDto>> GetAllForGridAsync(GetIssueApprovalForGridListQuery dataQuery)
      {
        // ToArray loads every approval with its issue, approver and assignee into memory before
        // any filter runs, so the IssueId and TenantId filters below and the grid paging work on
        // objects in memory, not in SQL.
        var entityRepository = _context.IssueApproval.Include(x => x.Issue).Include(x => x.ApprovalBy).Include(x => x.AssignedTo).ToArray().AsQueryable();
        // These Where calls run as LINQ to Objects over the loaded array, so they compare the
        // loaded values in memory.
        if (dataQuery.IssueId != null)
          entityRepository = entityRepository.Where(x => x.IssueId == dataQuery.IssueId);
        if (dataQuery.TenantId != null)
          entityRepository = entityRepository.Where(x => x.TenantId == dataQuery.TenantId);
        var filterBuilder = new DataFilterBuilder<IssueApprovalEF>()
        .AddFilterProvider(new DataFilterBuilder<IssueApprovalEF>.FilterExpressionProvider(ExpressionBuilder.GetExpression))
        .AddSortProvider(new DataFilterBuilder<IssueApprovalEF>.SortExpressionProvider(ExpressionBuilder.GetSorts));
        ApplyFilterAndSorts(filterBuilder, dataQuery);
        // The inline grid shape is built by the base method from the in-memory sequence and the
        // query.
        return await base.GetAllAsInlineGridAsync<IssueApprovalGridInlineDto>(entityRepository, dataQuery);
      }


      /// <summary>
      /// Registers ExpressionBuilder.GetExpression as a filter provider and
      /// ExpressionBuilder.GetSorts as a sort provider on the builder it is given. The builder is
      /// changed in place and nothing is returned.
      /// </summary>
      private void ApplyFilterAndSorts(DataFilterBuilder<IssueApprovalEF> filterbuilder, DataQuery dataQuery)
      {
        filterbuilder.AddFilterProvider(new DataFilterBuilder<IssueApprovalEF>.FilterExpressionProvider(ExpressionBuilder.GetExpression))
        .AddSortProvider(new DataFilterBuilder<IssueApprovalEF>.SortExpressionProvider(ExpressionBuilder.GetSorts));
      }
      }

    }
