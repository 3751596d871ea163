/*
 * Base for read-only repositories. Each method fetches entities from the data access repository a
 * subclass supplies and maps them to TModel with AutoMapper. List reads map the Data of the result
 * to List<TModel>.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.CMDB.Common.Models;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Repositories
{
    public abstract class ReadRepository<TModel, TDAO> : BaseRepository, IReadRepository<TModel>
            where TModel : BaseModelBO
            where TDAO : BaseModel
    {
        public ReadRepository(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public virtual async Task<IEnumerable<TModel>> GetAllAsync()
        {
            var models = await this.GetReadDAORepository().GetAllAsync();

            return mapper.Map<List<TModel>>(models.Data);
        }

        public virtual async Task<IEnumerable<TModel>> GetAllAsync(DataQuery dataQuery)
        {
            var models = await this.GetReadDAORepository().GetAllAsync(dataQuery);

            return mapper.Map<List<TModel>>(models.Data);
        }

        public virtual async Task<TModel> GetAsync(Guid id)
        {
            var model = await this.GetReadDAORepository().GetAsync(id);

            // A null result from the repository comes back as default, which is null for reference
            // models, instead of being mapped.
            return model != null ? mapper.Map<TModel>(model) : default;
        }

        public virtual async Task<TModel> GetAsync(Guid id, DataQuery dataQuery)
        {
            var model = await this.GetReadDAORepository().GetAsync(id, dataQuery);

            return model != null ? mapper.Map<TModel>(model) : default;
        }

        protected abstract IReadDAORepository<TDAO> GetReadDAORepository();
    }
}
