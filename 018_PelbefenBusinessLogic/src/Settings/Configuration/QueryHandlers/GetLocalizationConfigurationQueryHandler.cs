/*
 * Loads the tenant's localization settings. It asks a new LocalizationConfigurationDto for its
 * keys, fetches those configuration entries in one call and rebuilds a populated DTO from the
 * returned key/value pairs.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;

namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers;

public class GetLocalizationConfigurationQueryHandler : IRequestHandler<GetLocalizationConfigurationQuery, ICommandResult> {
	private readonly DAOContextFactory contextFactory;

	public GetLocalizationConfigurationQueryHandler(
		DAOContextFactory contextFactory
		) {
		this.contextFactory = contextFactory;
	}

	public async Task<ICommandResult> Handle(GetLocalizationConfigurationQuery request, CancellationToken cancellationToken) {
		using DAOContext context = this.contextFactory.CreateContextForHorizon(request.TenantId, LanguageCode.EN_US);
		// The new DTO instance serves only to list its keys; its values are discarded.
		List<string> configKeys = new LocalizationConfigurationDto().GetValues().Select(x => x.Key).ToList();
		var configurations = (await context.Configuration.GetByKeys(configKeys)).Data;

		// ToDictionary throws if the returned entries contain the same key twice.
		var model = LocalizationConfigurationDto.FromValues(configurations.ToDictionary(x => x.Key, x => x.Value));

		return new CommandResult {
			Data = new List<LocalizationConfigurationDto> { model },
			CommandStatus = ResultStatus.OK
		};
	}
}
