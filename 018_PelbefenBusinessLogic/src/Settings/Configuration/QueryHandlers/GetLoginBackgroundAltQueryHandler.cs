/*
 * Returns the tenant's stored alternate login background value as a one-element string list with
 * status OK.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;

namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers;

public class GetLoginBackgroundAltQueryHandler : IRequestHandler<GetLoginBackgroundAltQuery, ICommandResult> {
	private readonly DAOContextFactory contextFactory;

	public GetLoginBackgroundAltQueryHandler(
		DAOContextFactory contextFactory
		) {
		this.contextFactory = contextFactory;
	}

	public async Task<ICommandResult> Handle(GetLoginBackgroundAltQuery request, CancellationToken cancellationToken) {
		using DAOContext context = this.contextFactory.CreateContextForHorizon(request.TenantId, LanguageCode.EN_US);

		// A missing entry, missing data or an empty list gives null, which is still returned in
		// the list with OK status rather than as a NotFound result.
		var model = (await context.Configuration.GetByKey(ConfigurationKey.LoginBackground_alt))?.Data?.FirstOrDefault()?.Value;

		return new CommandResult {
			Data = new List<string> { model },
			CommandStatus = ResultStatus.OK
		};
	}
}
