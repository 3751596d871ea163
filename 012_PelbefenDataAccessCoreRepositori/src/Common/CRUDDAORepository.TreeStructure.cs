/*
 * Extends the generic CRUD repository for DAO types that derive from TreeStructure of themselves,
 * and answers data queries by handing the entity repository and the query to the base class's
 * GetAllAsync overload.
 */
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories.Common
{
    /// <summary>
    /// The self-referencing constraint makes each TDAO derive from TreeStructure over its own type.
    /// </summary>
    public abstract class TreeStructureDAORepository<TDAO, TEntity> : CRUDDAORepository<TDAO, TEntity>
        where TDAO : TreeStructure<TDAO>
        where TEntity : class, IEntityBase
    {

        /// <summary>
        /// Forwards the context and mapper unchanged to the base class and keeps no state of its
        /// own.
        /// </summary>
        public TreeStructureDAORepository(EntityContext context, AutoMapper.IMapper mapper) : base(context, mapper)
        {

        }
        /// <summary>
        /// Get all DAOs matching the given data query
        /// </summary>
        /// <returns></returns>
        public override async Task<DataAccessResult<TDAO>> GetAllAsync(DataQuery dataQuery)
            => await base.GetAllAsync(GetEntityRepository(), dataQuery);
    }
}
