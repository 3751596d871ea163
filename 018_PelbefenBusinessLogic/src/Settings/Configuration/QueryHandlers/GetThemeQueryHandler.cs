/*
 * Returns the theme name and main menu color for one DralaDex as a single ThemeConfigurationDto.
 * When the request has no DralaDexId, the last DralaDex from the injected context is chosen and
 * stored back on the request. Both settings are read by key through a horizon context made for
 * that id, which is disposed when Handle returns. A missing theme stays null, while a missing or
 * blank menu color falls back to Dark.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;

namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers
{
    public class GetThemeQueryHandler : IRequestHandler<GetThemeQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly DAOContextFactory factory;
        public GetThemeQueryHandler(DAOContext context, DAOContextFactory factory)
        {
            this.context = context;
            this.factory = factory;
        }

		public async Task<ICommandResult> Handle(GetThemeQuery request, CancellationToken cancellationToken)
        {
            // The id lookup needs at least one DralaDex row, because Last() throws on an empty
            // list.
            if(!request.DralaDexId.HasValue)
            {
                var rawDralaDex = await context.DralaDexRepository.GetAllAsync();
                request.DralaDexId = rawDralaDex.Data.Last().Id;
            }

            using var horizonContext = factory.CreateContextForHorizon(request.DralaDexId.Value);

            // Use the horizon context here for Configuration lookups
            DataAccessResult<Domain.Entities.Configurations.Configuration> rawThemeConfiguration = await horizonContext.Configuration.GetByKey(ConfigurationKey.Theme);
            // The null-conditional steps turn a null result, null Data or an empty list into a
            // null theme name instead of an exception.
            var themeName = rawThemeConfiguration?.Data?.FirstOrDefault()?.Value;
            
            DataAccessResult<Domain.Entities.Configurations.Configuration> menuColorConfiguration = await horizonContext.Configuration.GetByKey(ConfigurationKey.MenuColor);
            var menuColorString = menuColorConfiguration?.Data?.FirstOrDefault()?.Value;

            // Enum.Parse is case-sensitive and throws for any non-blank value that names no
            // MainMenuColor member. For example, "Dark" parses but "dark" throws.
            return new CommandResult
            {
                Data = new List<ThemeConfigurationDto>
                {
                    new ThemeConfigurationDto
                    {
                        ThemeName = themeName,
                        MainMenuColor = !string.IsNullOrWhiteSpace(menuColorString) ? 
                            Enum.Parse<MainMenuColor>(menuColorString) : 
                            MainMenuColor.Dark
                    }
                },
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
