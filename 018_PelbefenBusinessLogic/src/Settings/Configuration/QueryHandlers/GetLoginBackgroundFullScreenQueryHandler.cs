/*
 * Reads the tenant's full-screen login background setting and returns it as a single boolean in an
 * OK result.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;

namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers;

public class GetLoginBackgroundFullScreenQueryHandler : IRequestHandler<GetLoginBackgroundFullScreenQuery, ICommandResult> {
	private readonly DAOContextFactory contextFactory;

	public GetLoginBackgroundFullScreenQueryHandler(
		DAOContextFactory contextFactory
		) {
		this.contextFactory = contextFactory;
	}

	public async Task<ICommandResult> Handle(GetLoginBackgroundFullScreenQuery request, CancellationToken cancellationToken) {
		using DAOContext context = this.contextFactory.CreateContextForHorizon(request.TenantId, LanguageCode.EN_US);

		var model = (await context.Configuration.GetByKey(ConfigurationKey.LoginBackgroundFullScreen))?.Data?.FirstOrDefault()?.Value;

		// The flag is true only when the stored value is exactly the string "1". A missing entry,
		// any other text or different casing gives false, and no error is returned.
		return new CommandResult {
			Data = new List<bool> { model == "1" },
			CommandStatus = ResultStatus.OK
		};
	}
}
