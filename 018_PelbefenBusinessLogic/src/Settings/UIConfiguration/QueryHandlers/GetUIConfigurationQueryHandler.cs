/*
 * Fetches one UI configuration through the shared get query handler, which does all the work with
 * the repository chosen here.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.UIConfiguration.Queries;

namespace Pelbefen.BusinessLogic.Settings.UIConfiguration.QueryHandlers
{
    public class GetUIConfigurationQueryHandler : GetQueryHandler<GetUIConfigurationQuery, Pelbefen.Domain.Entities.UserConfiguration.UIConfiguration>
    {
        public GetUIConfigurationQueryHandler(Pelbefen.DataAccess.Core.Context.DAOContext context, IMapper mapper)
            :base(context, mapper)
        {
        }

        /// <summary>
        /// Same repository as the create, delete and list handlers, so all four act on one set of
        /// configurations.
        /// </summary>
        protected override IReadDAORepository<Pelbefen.Domain.Entities.UserConfiguration.UIConfiguration> GetReadDAORepository()
        {
            return this._context.UserUIConfiguration;
        }
    }
}
