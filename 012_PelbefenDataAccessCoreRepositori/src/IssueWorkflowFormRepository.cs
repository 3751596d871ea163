/*
 * Stores issue workflow form records: one form per issue and workflow form, assigned to the person
 * who must fill it. A record's state comes from two nullable timestamps. It is pending while both
 * FillingDate and CanceledDate are null, filled once FillingDate is set, and canceled once
 * CanceledDate is set. The methods stamp these dates, cancel pending records in bulk, filter paged
 * lists by state, and run existence checks.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;

using DOM = Pelbefen.Domain.Entities.HelpDesk.Workflows;
using DTO = Pelbefen.Web.DTO.HelpDesk.Workflow;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class IssueWorkflowFormRepository : CRUDDAORepository<DOM::IssueWorkflowForm, IssueWorkflowFormEF>
    {
        public IssueWorkflowFormRepository(EntityContext context, IMapper mapper) : base(context, mapper)
        { }

        /// <summary>
        /// Supplies the set the inherited CRUD methods query and modify.
        /// </summary>
        protected override DbSet<IssueWorkflowFormEF> GetEntityRepository()
        {
            return _context.IssueWorkflowForm;
        }

        /// <summary>
        /// FindAsync can return an already tracked entity without a query. Returns 0 when the id is
        /// unknown. Otherwise it returns the count SaveChangesAsync reports, which includes any
        /// other pending changes tracked by this context.
        /// </summary>
        public async Task<int> EditIssueWorkflowFormFillingDate(Guid id)
        {
            var entity = await GetEntityRepository().FindAsync(id);
            if (entity == null)
            {
                return 0;
            }
            entity.FillingDate = DateTime.UtcNow;
            return await _context.SaveChangesAsync(CancellationToken.None);
        }

        public async Task<int> FillCanceledDateWhereNotFilling(Guid issueId, Guid workflowFormId)
        {
            var entities = GetEntityRepository().Where(x => x.CanceledDate == null && x.FillingDate == null && x.IssueId == issueId && x.WorkflowFormId == workflowFormId);

            // Runs one UPDATE in the database without loading or tracking the rows, and returns
            // the affected row count. Filled or already canceled records keep their dates.
            return await entities.ExecuteUpdateAsync(x => x.SetProperty(x => x.CanceledDate, DateTime.UtcNow));
        }

        public async Task<Helpers.DataAccessResult<DOM::IssueWorkflowForm>> GetAllAsync(DTO::Queries.GetIssueWorkflowFormListQuery dataQuery)
        {
            IQueryable<IssueWorkflowFormEF> entities = _context.IssueWorkflowForm;

            if (dataQuery.IssueId.HasValue)
            {
                entities = entities.Where(x => x.IssueId == dataQuery.IssueId);
            }

            if (dataQuery.PersonId.HasValue)
            {
                entities = entities.Where(x => x.ToBeFillById == dataQuery.PersonId);
            }

            // True keeps pending records, false keeps filled, uncanceled ones, and null applies no
            // state filter; all filters combine with AND.
            if (dataQuery.NotFilledOrCanceled.HasValue && dataQuery.NotFilledOrCanceled.Value)
            {
                entities = entities.Where(x => !x.FillingDate.HasValue && !x.CanceledDate.HasValue);
            }
            else if (dataQuery.NotFilledOrCanceled.HasValue && !dataQuery.NotFilledOrCanceled.Value)
            {
                entities = entities.Where(x => x.FillingDate.HasValue && !x.CanceledDate.HasValue);
            }

            return await base.GetAllAsync(entities, dataQuery);
        }

        public async Task<Guid?> GetWorkflowFormIdByIssueWorkflowFormId(Guid id)
        {
            var formId = await GetEntityRepository()
                .Where(x => x.Id == id)
                .Select(x => x.WorkflowFormId)
                .FirstOrDefaultAsync();

            // With no matching row, FirstOrDefaultAsync yields the default Guid, which is reported
            // as null.
            return formId == Guid.Empty ? null : formId;
        }

        public async Task<bool> IsCanceled(Guid id) => await _context.IssueWorkflowForm.Where(x => x.Id == id && x.CanceledDate != null).AnyAsync();

        public async Task<bool> AssignedToPerson(Guid id, Guid personId) => await _context.IssueWorkflowForm.Where(x => x.Id == id && x.ToBeFillById == personId).AnyAsync();

        /// <summary>
        /// True only while that person still has a pending form of this kind on the issue.
        /// </summary>
        public async Task<bool> ExistsNotFilling(Guid issueId, Guid formId, Guid personId) => await _context.IssueWorkflowForm
            .Where(x => x.IssueId == issueId && x.WorkflowFormId == formId && x.ToBeFillById == personId && x.FillingDate == null && x.CanceledDate == null).AnyAsync();
    }
}
