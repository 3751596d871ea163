/*
 * Reads and edits form definition conditions in the context's FormDefinitionCondition set on top
 * of the generic CRUD base. Reads go through the base GetAllAsync with a DataQuery, while one edit
 * runs a direct bulk update.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class FormDefinitionConditionDAORepository : CRUDDAORepository<FormDefinitionCondition, FormDefinitionConditionEF>
    {
        public FormDefinitionConditionDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<FormDefinitionConditionEF> GetEntityRepository()
        {
            return _context.FormDefinitionCondition;
        }

        public async Task EditRightOperandValue(Guid conditionId, string v)
        {
            // ExecuteUpdateAsync issues a single UPDATE in the database without loading or
            // tracking rows, so tracked instances keep the old value. An id with no match updates
            // nothing.
            await _context.FormDefinitionCondition.Where(x => x.Id == conditionId).ExecuteUpdateAsync(x => x.SetProperty(x => x.RightOperandValue, v));
        }
        public Task<DataAccessResult<FormDefinitionCondition>> GetAllAssociatedWithForm(Guid formId, DataQuery dataQuery)
        {
            return GetAllAsync(_context.FormDefinitionCondition.Where(c => c.FormDefinitionId == formId), dataQuery);
        }

        public async Task<List<FormDefinitionCondition>> GetAllWithConditionType(int conditionType, DataQuery? dataQuery = null)
        {
            var query = _context.FormDefinitionCondition.Where(x => x.ConditionType == conditionType);
            // A null dataQuery is replaced by a default one, and only the Data list is returned,
            // dropping the rest of the result.
            return (await GetAllAsync(query, (dataQuery??new DataQuery()))).Data;
        }

        public async Task<bool> ExistsFormWithAttribute(Guid attributeId)
        {
            // Checks the FormAttribute set, not conditions: true when any form attribute refers to
            // attributeId.
            return await _context.FormAttribute.AnyAsync(x => x.AttributeId == attributeId);
        }
    }
}
