/*
 * Returns configuration overrides as a list result by handing the whole query to
 * ConfigurationOverrideService instead of running the base list handler's own query logic.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;
using Pelbefen.Web.DTO.Settings.ConfigurationOverrides;
using Pelbefen.Web.DTO.Settings.ConfigurationOverrides.Queries;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Settings.ConfigurationOverrides.QueryHandlers
{
    public class GetConfigurationOverrideListQueryHandler : GetListQueryHandler<GetConfigurationOverrideListQuery, ConfigurationOverride, ConfigurationOverrideDto>
    {
        private readonly ConfigurationOverrideService configurationService;

        public GetConfigurationOverrideListQueryHandler(DAOContext context, IMapper mapper, ConfigurationOverrideService configurationService) : base(context, mapper)
        {
            this.configurationService = configurationService;
        }

        /// <summary>
        /// Supplies the ConfigurationOverrides repository the base handler requires; the Handle
        /// override below does not read from it.
        /// </summary>
        protected override IReadDAORepository<ConfigurationOverride> GetReadDAORepository()
        {
            return _context.ConfigurationOverrides;
        }

        /// <summary>
        /// The service's collection is wrapped first in a DataAccessResult and then in a
        /// CommandResult, giving callers the same result shape as other list queries; any use of
        /// the query's fields happens inside the service.
        /// </summary>
        public override async Task<ICommandResult> Handle(GetConfigurationOverrideListQuery request, CancellationToken cancellationToken)
        {
            return new CommandResult(new DataAccessResult<ConfigurationOverrideDto>(await this.configurationService.GetConfiguration(request)));
        }
    }
}
