/*
 * Reads and edits SLA condition rows for the shared CRUD base, which receives the entity set from
 * GetEntityRepository. Each read method builds a filtered, ordered query over the SLACondition set
 * and passes it, with a DataQuery, to the base GetAllAsync overload. Listings sort by ActionType,
 * then OrderIndex.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class SLAConditionDAORepository : CRUDDAORepository<SLACondition, SLAConditionEF>
    {
        public SLAConditionDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<SLAConditionEF> GetEntityRepository() => this._context.SLACondition;

        /// <summary>
        /// Issues one UPDATE straight to the database through ExecuteUpdateAsync, bypassing change
        /// tracking, so entities already loaded in this context keep their old RightOperandValue.
        /// An unknown id updates no rows and raises nothing.
        /// </summary>
        public async Task EditRightOperandValue(Guid conditionId, string v)
        {
            await this._context.SLACondition
                .Where(x => x.Id == conditionId)
                .ExecuteUpdateAsync(x => x.SetProperty(x => x.RightOperandValue, v));
        }

        /// <summary>
        /// Replaces the base listing so results come grouped by ActionType, then in OrderIndex
        /// sequence within each group.
        /// </summary>
        public override async Task<DataAccessResult<SLACondition>> GetAllAsync(DataQuery dataQuery)
        {
            var result = await GetAllAsync(_context.SLACondition
                .OrderBy(x => x.ActionType)
                .ThenBy(x => x.OrderIndex)
                , dataQuery);

            return result;
        }

        public async Task<DataAccessResult<SLACondition>> GetAllAssociatedWithSLADefinition(Guid Id, SLAConditionActionType actionType, DataQuery query)
        {
            var result = await this.GetAllAsync(_context.SLACondition.Where(x => x.SLADefinitionId == Id && x.ActionType == actionType).OrderBy(x => x.ActionType).ThenBy(x => x.OrderIndex), query);

            return result;
        }

        /// <summary>
        /// Unlike the overload above, returns conditions of every action type for the definition,
        /// grouped by ActionType.
        /// </summary>
        public async Task<DataAccessResult<SLACondition>> GetAllAssociatedWithSLADefinition(Guid Id, DataQuery query)
        {
            var result = await this.GetAllAsync(_context.SLACondition.Where(x => x.SLADefinitionId == Id).OrderBy(x => x.ActionType).ThenBy(x => x.OrderIndex), query);

            return result;
        }

        public async Task<DataAccessResult<SLACondition>> GetAll(SLAConditionActionType actionType)
        {
            // Action type is fixed by the filter, so OrderIndex alone sets the order; a fresh
            // default DataQuery is used.
            var result = await this.GetAllAsync(GetEntityRepository().Where(x=>x.ActionType==actionType).OrderBy(x => x.OrderIndex), new Utilities.DataQueries.DataQuery());
            return result;
        }

        public async Task<System.Collections.Generic.List<Domain.Entities.HelpDesk.SLACondition>> GetAllWithConditionType(int conditionType, DataQuery? dataQuery = null)
        {
            var query = _context.SLACondition.Where(x => x.ConditionType == conditionType);
           // A null dataQuery becomes a default one. Only the Data list is returned, and this
           // query adds no ordering.
           return (await GetAllAsync(query, dataQuery ?? new Utilities.DataQueries.DataQuery())).Data;
        }

    }
}
