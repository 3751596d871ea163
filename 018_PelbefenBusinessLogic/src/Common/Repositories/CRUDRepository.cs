/*
 * Adds create, edit and remove on top of ReadRepository. It maps business models of type TModel to
 * entities of type TDAO and back. None of these methods commits, so callers must commit the
 * context afterwards.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.CMDB.Common.Models;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Users;

namespace Pelbefen.BusinessLogic.Common.Repositories
{
    public abstract class CRUDRepository<TModel, TDAO> : ReadRepository<TModel, TDAO>, ICRUDRepository<TModel>
            where TModel : BaseModelBO
            where TDAO : BaseModel
    {
        public CRUDRepository(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Reads go to the same CRUD repository, so a subclass implements only
        /// GetCRUDDAORepository.
        /// </summary>
        protected override IReadDAORepository<TDAO> GetReadDAORepository()
        {
            return GetCRUDDAORepository();
        }

        protected abstract ICRUDDAORepository<TDAO> GetCRUDDAORepository();

        public virtual Task AddAsync(TModel model)
        {
            // Id and DralaDexId are written to the caller's model before mapping. The caller's
            // model therefore ends up holding the new id, and the mapped entity carries both
            // values.
            model.Id = Guid.NewGuid();
            model.DralaDexId = _context.DralaDexId;
            var dao = mapper.Map<TDAO>(model);

            return GetCRUDDAORepository().AddAsync(dao);
        }

        public virtual async Task EditAsync(TModel model)
        {
            // Loads the stored entity and maps the model onto it, so any field the mapping does
            // not touch keeps its stored value. If the id is not found, Data[0] throws.
            var dao = await this.GetCRUDDAORepository().GetAsync(model.Id);
            mapper.Map(model, dao.Data[0]);

            await this.GetCRUDDAORepository().EditAsync(dao.Data[0]);
        }

        public virtual Task RemoveAsync(Guid id)
        {
            return this.GetCRUDDAORepository().RemoveAsync(id);
        }
    }
}
