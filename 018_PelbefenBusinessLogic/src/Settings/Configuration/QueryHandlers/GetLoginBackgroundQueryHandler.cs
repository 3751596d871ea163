/*
 * Returns a tenant's login background value, falling back to the default tenant when the request
 * carries no tenant id.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;

namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers;

public class GetLoginBackgroundQueryHandler : IRequestHandler<GetLoginBackgroundQuery, ICommandResult> {
	private readonly DAOContextFactory contextFactory;

	public GetLoginBackgroundQueryHandler(
		DAOContextFactory contextFactory
		) {
		this.contextFactory = contextFactory;
	}

	public async Task<ICommandResult> Handle(GetLoginBackgroundQuery request, CancellationToken cancellationToken) {
		// The fallback writes the default tenant's id back onto the request object. The system
		// context is disposed when this block ends, before the tenant context is opened.
		if (request.TenantId == null) {
			using var systemContext = this.contextFactory.CreateContextForSystem();
			var defaultTenant = await systemContext.DralaDexRepository.GetDefaultAsync();
			request.TenantId = defaultTenant?.Id;
		}

		// This is reached when no tenant id was given and no default tenant exists; the cast below
		// relies on this check.
		if (request.TenantId == null) return new CommandResult(ResultStatus.BadRequest);

		using DAOContext context = this.contextFactory.CreateContextForHorizon((Guid)request.TenantId, LanguageCode.EN_US);

		var model = (await context.Configuration.GetByKey(ConfigurationKey.LoginBackground))?.Data?.FirstOrDefault()?.Value;

		return new CommandResult {
			Data = new List<string> { model },
			CommandStatus = ResultStatus.OK
		};
	}
}
