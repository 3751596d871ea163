/*
 * Reads and updates issue approvals through the Entity Framework context, on top of the generic
 * CRUD base repository. The list methods build an IQueryable with optional filters and
 * projections, then pass it to an inherited GetAllAsync overload that takes the query and the
 * request. The lookup methods pull one column for a given id, token or issue and turn an empty
 * Guid into null. The Edit methods load the tracked row with FindAsync, set one field and save the
 * shared context at once.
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
      public IssueApprovalDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
      {
      }

      /// <summary>
      /// Supplies the approval set that the inherited CRUD methods and the helpers below query
      /// through GetEntityRepository().
      /// </summary>
      protected override DbSet<IssueApprovalEF> GetEntityRepository()
      {
        return _context.IssueApproval;
      }

      public async Task<DataAccessResult<IssueApproval>> GetAllAsync(GetIssueApprovalListQuery dataQuery)
      {
        // Each optional filter below narrows the same query, so the filters combine with AND; a
        // query with no filters set returns every approval.
        IQueryable<IssueApprovalEF> entityRepository = _context.IssueApproval;
        if (dataQuery.IssueId != null)
          entityRepository = entityRepository.Where(x => x.IssueId == dataQuery.IssueId);
        if (dataQuery.PersonId != null)
          entityRepository = entityRepository.Where(x => x.ApprovalById == dataQuery.PersonId);
        // True keeps approvals with no result that are not cancelled. False keeps approvals that
        // have a decision date and are not cancelled. The two tests use different columns, so a
        // row with a date but no result would pass both.
        if (dataQuery.NotApprovedOrRejectedOrCanceled != null)
          if (dataQuery.NotApprovedOrRejectedOrCanceled.Value == true)
            entityRepository = entityRepository.Where(x => x.ApprovalResult == null && x.CanceledDate == null);
          else if (dataQuery.NotApprovedOrRejectedOrCanceled.Value == false)
            entityRepository = entityRepository.Where(x => x.ApprovedOrRejectedDate != null && x.CanceledDate == null);

        // Approvals with no issue are dropped here too, because the IssueId != null test is part
        // of the same condition.
        if (dataQuery.ExcludeForClosedOrConfirmedIssues)
          entityRepository = entityRepository.Where(x => x.IssueId != null && x.Issue.ClosedDate == null && x.Issue.ConfirmationDate == null);

        DataAccessResult<IssueApproval> result = await base.GetAllAsync(entityRepository, dataQuery);

        // For each returned row, one query checks whether relation rows exist, and up to two more
        // read the names. A page of 20 approvals can therefore cost up to 60 extra round trips.
        foreach (IssueApproval item in result.Data)
        {
          if (await _context.IssueApprovalRelation.AnyAsync(x => x.IssueApprovalId == item.Id))
          {
            // Names are joined with ";", e.g. two linked assets "A1" and "B2" give "A1;B2".
            // Relations that point only to a configuration item add nothing here.
            item.Assets = string.Join(";", await _context.IssueApprovalRelation
              .Where(x => x.IssueApprovalId == item.Id && x.IssueRelation.AssetId != null)
              .Select(x => x.IssueRelation.Asset.Name)
              .ToListAsync());
            item.ConfigurationItems = string.Join(";", await _context.IssueApprovalRelation
              .Where(x => x.IssueApprovalId == item.Id && x.IssueRelation.ConfigurationItemId != null)
              .Select(x => x.IssueRelation.ConfigurationItem.DisplayValue)
              .ToListAsync());
          }
          else
          {
            // Without relation rows both fields are set to empty strings rather than left null.
            item.Assets = string.Empty;
            item.ConfigurationItems = string.Empty;
          }
        }
        return result;
      }

      /// <summary>
      /// The pending approvals (not decided, cancelled or removed) of the person, or of everyone
      /// when no person is given, as widget rows (filtered, sorted and paged by the grid request).
      /// </summary>
      public async Task<DataAccessResult<IssueApprovalWidgetDto>> GetAllAsync(GetIssueApprovalWidgetListQuery dataQuery)
      {
        // The language is read once into a local, so the lookups below compare each entry against
        // this value inside the query.
        var language = _context.UserLanguage;
        IQueryable<IssueApprovalEF> query = _context.IssueApproval.AsNoTracking()
          .Where(x => x.ApprovalResult == null && x.CanceledDate == null && x.RemovedDate == null);
        if (dataQuery.PersonId != null)
          query = query.Where(x => x.ApprovalById == dataQuery.PersonId);

        // The projection runs in the database and only reads, so AsNoTracking leaves no entities
        // in the context.
        var rows = query.Select(x => new IssueApprovalWidgetDto
        {
          Id = x.Id,
          CreatedDate = x.CreatedDate,
          IssueId = x.IssueId,
          IssueTypeId = x.Issue.IssueTypeId,
          IssueTypeCode = x.Issue.IssueTypeId != null ? x.Issue.IssueType.SystemTypeCode : null,
          IssueReporterFullName = x.Issue.ReporterId != null ? x.Issue.Reporter.FirstName + " " + x.Issue.Reporter.LastName : null,
          IssueServiceRecipientFullName = x.Issue.ServiceRecipientId != null ? x.Issue.ServiceRecipient.FirstName + " " + x.Issue.ServiceRecipient.LastName : null,
          IssueSubject = x.Issue.Subject,
          IssueNumber = x.Issue.Number,
          IssueCategoryName = x.Issue.IssueCategoryId != null ? x.Issue.IssueCategory.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault() ?? x.Issue.IssueCategory.NameOld : null,
          IssueStatusName = x.Issue.IssueStatusId != null ? x.Issue.IssueStatus.Name.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault() ?? x.Issue.IssueStatus.NameOld : null,
          ConfigurationItems = x.Issue.IssueRelationIssue.Where(r => r.ConfigurationItemId != null).Select(r => r.ConfigurationItem.Name).ToList(),
          Assets = x.Issue.IssueRelationIssue.Where(r => r.AssetId != null).Select(r => r.Asset.Name).ToList(),
        });

        // Calls the inherited overload for projected rows; the filtering, sorting and paging named
        // in the summary happen there.
        return await GetAllAsync(rows, dataQuery);
      }

      /// <summary>
      /// All approvals as flat grid rows (filtered, sorted and paged by the grid request).
      /// </summary>
      public async Task<DataAccessResult<IssueApprovalGridInlineDto>> GetAllForGridAsync(GetIssueApprovalForGridListQuery dataQuery)
      {
        var rows = _context.IssueApproval.AsNoTracking().Select(x => new IssueApprovalGridInlineDto
        {
          Id = x.Id,
          ApprovalResult = x.ApprovalResult,
          ApprovedOrRejectedDate = x.ApprovedOrRejectedDate,
          CreatedDate = x.CreatedDate,
          ApprovalById = x.ApprovalById,
          ApprovalByFullName = x.ApprovalBy.FirstName + " " + x.ApprovalBy.LastName,
          IssueId = x.IssueId,
          IssueNumber = x.Issue.Number,
          IssueSubject = x.Issue.Subject,
          IssueCreatedDate = x.Issue.CreatedDate,
          IssueClosedDate = x.Issue.ClosedDate,
          IssueReporterId = x.Issue.ReporterId,
          IssueReporterFullName = x.Issue.ReporterId != null ? x.Issue.Reporter.FirstName + " " + x.Issue.Reporter.LastName : null,
          IssueAuthorId = x.Issue.AuthorId,
          IssueAuthorFullName = x.Issue.AuthorId != null ? x.Issue.Author.FirstName + " " + x.Issue.Author.LastName : null,
        });

        return await GetAllAsync(rows, dataQuery);
      }

      public async Task<List<IssueApproval>> GetAllAsNoTrackingAsync(Guid issueId)
      {
        // The projection builds domain objects, not EF entities, so nothing is tracked. ApprovalBy
        // is a new Person holding only its id and names.
        return await _context.IssueApproval
          .Where(x => x.IssueId == issueId)
          .Select(x => new IssueApproval
          {
            Id = x.Id,
            ApprovalResult = x.ApprovalResult,
            ApprovedOrRejectedDate = x.ApprovedOrRejectedDate,
            CreatedDate = x.CreatedDate,
            CanceledDate = x.CanceledDate,
            ApprovalById = x.ApprovalById,
            ApprovalBy = new Person { Id = x.ApprovalBy.Id, FirstName = x.ApprovalBy.FirstName, LastName = x.ApprovalBy.LastName },
            CreatedByUserId = x.CreatedByUserId,
          })
          .ToListAsync();
      }

      public async Task<Guid?> GetLastRemovedApprovalPersonId(Guid issueId)
      {
        // The projection is not nullable, so when no removed approval exists the query yields
        // Guid.Empty, which is returned as null.
        var result = await _context.IssueApproval
          .IgnoreQueryFilters()
          .Where(x => x.IssueId == issueId && x.RemovedDate != null)
          .OrderBy(x => x.RemovedDate)
          .Select(x => x.ApprovalById)
          .LastOrDefaultAsync();
        if (result == Guid.Empty)
          return null;

        return result;
      }

      public async Task<List<IssueApproval>> GetAllAsNoTrackingAsync(List<Guid> issueIds)
      {
        // Only the listed issues are read. IssueId.Value is used inside the translated query,
        // where it becomes the column itself. IssueId is copied so callers can group the result by
        // issue.
        return await _context.IssueApproval
          .Where(x => issueIds.Contains(x.IssueId.Value))
          .Select(x => new IssueApproval
          {
            Id = x.Id,
            ApprovalResult = x.ApprovalResult,
            ApprovedOrRejectedDate = x.ApprovedOrRejectedDate,
            CreatedDate = x.CreatedDate,
            CanceledDate = x.CanceledDate,
            ApprovalById = x.ApprovalById,
            IssueId = x.IssueId
          })
          .ToListAsync();
      }

      public async Task<List<IssueApprovalProtocolDto>> GetApprovalProtocolList(List<Guid> issueIds)
      {
        // The HasValue test keeps approvals without an issue out, so the IssueId.Value in the
        // projection below always has a value.
        return await _context.IssueApproval
          .Where(x => x.IssueId.HasValue && issueIds.Contains(x.IssueId.Value))
          .Select(x => new IssueApprovalProtocolDto
          {
            IssueId = x.IssueId.Value,
            ApprovalResult = x.ApprovalResult,
            ApprovedOrRejectedDate = x.ApprovedOrRejectedDate,
            CreatedDate = x.CreatedDate,
            ApprovalByFullName = x.ApprovalBy.FullName
          })
          .ToListAsync();
      }


      /// <summary>
      /// Maps each approver to the distinct issues where an approval by that person is still open:
      /// with no result, no decision date and no cancellation. Issues
      /// with two open approvals for the same person appear once.
      /// </summary>
      public async Task<Dictionary<Guid, List<Guid>>> GetAllPendingForIssuesGroupedByApprovalById(List<Guid> issueIds)
      {
        // GroupBy with ToDictionaryAsync gives one key per approver. An empty id list matches no
        // rows and yields an empty dictionary.
        return await _context.IssueApproval
          .Where(x => x.IssueId.HasValue && issueIds.Contains(x.IssueId.Value) &&
          x.ApprovalResult == null &&
          x.ApprovedOrRejectedDate == null &&
          x.CanceledDate == null)
          .GroupBy(x => x.ApprovalById)
          .ToDictionaryAsync(g => g.Key, g => g.Select(x => x.IssueId.Value).Distinct().ToList());
      }

      public async Task<Dictionary<Guid, List<Guid>>> GetAllForIssuesGroupedByLastAssignedApprovalById(List<Guid> issueIds)
      {
        // The filter and grouping are the same as in GetAllPendingForIssuesGroupedByApprovalById,
        // so both methods return the same mapping.
        return await _context.IssueApproval
          .Where(x => x.IssueId.HasValue && issueIds.Contains(x.IssueId.Value) &&
          x.ApprovalResult == null && // = kein zurpückweisung
          x.ApprovedOrRejectedDate == null && // = noch nicht abgeschlossen
          x.CanceledDate == null // = noch nicht abgebrochen worden
          )
          .GroupBy(x => x.ApprovalById)
          .ToDictionaryAsync(g => g.Key, g => g.Select(x => x.IssueId.Value).Distinct().ToList());
      }


      public async Task<List<Guid>> GetAllPersonIdsForApprovedOrRejectedApprovals(Guid issueId)
      {
        // There is no Distinct, so a person who decided two approvals on the issue appears twice.
        return await GetEntityRepository().Where(x => x.IssueId == issueId && x.ApprovedOrRejectedDate != null)
          .Select(x => x.ApprovalById)
          .ToListAsync();
      }

      public async Task<int> EditIssueApprovalResult(Guid approvalId, bool approvalResult)
      {
        // FindAsync returns the tracked row or null. With an unknown id, the assignment below
        // throws before anything is saved.
        var approvalEF = await GetEntityRepository().FindAsync(approvalId);
        approvalEF.ApprovalResult = approvalResult;
        // SaveChangesAsync saves every pending change in the shared context, not only this field,
        // and returns the number of rows written.
        return await _context.SaveChangesAsync();
      }

      public async Task<int> EditIssueApprovalCanceledDate(Guid approvalId, DateTime v)
      {
        var approvalEF = await GetEntityRepository().FindAsync(approvalId);
        approvalEF.CanceledDate = v;
        return await _context.SaveChangesAsync();
      }
      public async Task<int> EditIssueApprovalCommentId(Guid approvalId, Guid commentId)
      {
        var approvalEF = await GetEntityRepository().FindAsync(approvalId);
        approvalEF.IssueCommentId = commentId;
        return await _context.SaveChangesAsync();
      }
      public async Task<bool?> GetApprovalResult(Guid id)
      {
        // The result is null both when the approval does not exist and when it is still undecided,
        // so callers cannot tell these cases apart.
        return await GetEntityRepository().Where(x => x.Id == id).Select(x => x.ApprovalResult).FirstOrDefaultAsync();
      }

      public async Task<Guid?> GetApprovalAcceptanceFormId(Guid id)
      {
        // A missing approval and an empty form id both come back as null.
        var formId = await GetEntityRepository().Where(x => x.Id == id).Select(x => x.AcceptanceFormId).FirstOrDefaultAsync();
        if (formId == Guid.Empty)
          return null;

        return formId;
      }
      public async Task<Guid?> GetApprovalRejectionFormId(Guid id)
      {
        var formId = await GetEntityRepository().Where(x => x.Id == id).Select(x => x.RejectionFormId).FirstOrDefaultAsync();
        if (formId == Guid.Empty)
          return null;

        return formId;
      }

      /// <summary>
      /// Returns null for a missing row or an empty id, the same way as the form lookups.
      /// </summary>
      public async Task<Guid?> GetWorkflowApprovalId(Guid id)
      {
        var workflowApprovalId = await GetEntityRepository().Where(x => x.Id == id).Select(x => x.WorkflowApprovalId).FirstOrDefaultAsync();
        if (workflowApprovalId == Guid.Empty)
          return null;

        return workflowApprovalId;
      }
      public async Task<Guid?> GetWorkflowApprovalIdWithIgnoreQueryFilters(Guid id)
      {
        // Same lookup, but with the global filters lifted, so approvals those filters hide still
        // return their workflow approval id.
        var workflowApprovalId = await GetEntityRepository().IgnoreQueryFilters().Where(x => x.Id == id).Select(x => x.WorkflowApprovalId).FirstOrDefaultAsync();
        if (workflowApprovalId == Guid.Empty)
          return null;

        return workflowApprovalId;
      }

      public async Task<Guid?> GetApprovalIdByToken(Guid tokenId)
      {
        // The token is matched against SecurityTokenId. When no row matches, the default
        // Guid.Empty comes back and is turned into null.
        var approvalId = await GetEntityRepository().Where(x => x.SecurityTokenId == tokenId).Select(x => x.Id).FirstOrDefaultAsync();
        if (approvalId != Guid.Empty)
          return approvalId;

        return null;
      }

      public async Task<Guid?> GetIssueIdByToken(Guid tokenId)
      {
        // Reads the issue through the same token match; no match and an approval without an issue
        // both yield null.
        var issueId = await GetEntityRepository().Where(x => x.SecurityTokenId == tokenId).Select(x => x.IssueId).FirstOrDefaultAsync();
        if (issueId == Guid.Empty)
          return null;

        return issueId;
      }
    }
}
