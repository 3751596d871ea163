/*
 * Fetches a single configuration group through the shared get-query base handler, which receives
 * the DAO context and mapper; the only specialisation is naming the ConfigurationGroup repository
 * as the one to read from.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Web.DTO.Settings.ConfigurationGroups.Queries;

namespace Pelbefen.BusinessLogic.Settings.ConfigurationGroups.QueryHandlers
{
    public class GetConfigurationGroupQueryHandler : GetQueryHandler<GetConfigurationGroupQuery, ConfigurationGroup>
    {
        public GetConfigurationGroupQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<ConfigurationGroup> GetReadDAORepository()
        {
            return this._context.ConfigurationGroup;
        }
    }
}
