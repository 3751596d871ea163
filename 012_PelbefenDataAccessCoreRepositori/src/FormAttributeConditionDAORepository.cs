/*
 * Reads and updates form attribute condition rows through the shared CRUD base, which this class
 * binds to the FormAttributeCondition set. The reads filter that set by form attribute or by
 * condition type and pass the query, with a query object, to the base GetAllAsync. The value edit
 * writes straight to the database instead of going through the change tracker.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Core.FormAttribute.Queries;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Queries;

namespace Pelbefen.DataAccess.Core.Repositories;

public class FormAttributeConditionDAORepository(EntityContext context, IMapper mapper) : CRUDDAORepository<FormAttributeCondition, FormAttributeConditionEF>(context, mapper)
{
    protected override DbSet<FormAttributeConditionEF> GetEntityRepository()
    {
        return _context.FormAttributeCondition;
    }

    public async Task EditRightOperandValue(Guid conditionId, string v)
    {
        // ExecuteUpdateAsync sends one UPDATE for the matching id without loading or tracking any
        // entity, so no SaveChangesAsync is needed. An instance already tracked keeps its old
        // RightOperandValue in memory. An unknown id updates zero rows and raises no error.
        await _context.FormAttributeCondition.Where(x => x.Id == conditionId).ExecuteUpdateAsync(x => x.SetProperty(x => x.RightOperandValue, v));
    }

    public Task<DataAccessResult<FormAttributeCondition>> GetAllAssociatedWithFormAttribute(Guid formAttributeId, GetFormAttributeConditionListQuery request)
    {
        return GetAllAsync(_context.FormAttributeCondition.Where(c => c.FormAttributeId == formAttributeId), request);
    }

    public Task<bool> ExistsCondition(Guid formAttributeId)
    {
        return _context.FormAttributeCondition.AnyAsync(c => c.FormAttributeId == formAttributeId);
    }
    public async Task<List<FormAttributeCondition>> GetAllWithConditionType(int conditionType, DataQuery dataQuery = null)
    {
        var query = _context.FormAttributeCondition.Where(x => x.ConditionType == conditionType);
        // A null query falls back to a new DataQuery.
        var result = await GetAllAsync(query, dataQuery ?? new DataQuery());
        // Only the Data list of the result is returned, so anything else the result holds is
        // dropped.
        return result.Data;

    }
}
