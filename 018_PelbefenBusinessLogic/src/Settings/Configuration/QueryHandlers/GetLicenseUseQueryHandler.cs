/*
 * Counts current usage in the tenant for each license-limited category and returns the counts as
 * one usage model in a single-item OK result. Each count is a separate repository call on the same
 * context. The calls are awaited one after another, so they run sequentially rather than in
 * parallel.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Licenses;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;

namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers;

public class GetLicenseUseQueryHandler : IRequestHandler<GetLicenseUseQuery, ICommandResult> {
	private readonly DAOContextFactory contextFactory;

	public GetLicenseUseQueryHandler(
		DAOContextFactory contextFactory
		) {
		this.contextFactory = contextFactory;
	}

	public async Task<ICommandResult> Handle(GetLicenseUseQuery request, CancellationToken cancellationToken) {
		using DAOContext context = this.contextFactory.CreateContextForHorizon(request.TenantId, LanguageCode.EN_US);

		// Every repository count is cast to int. The three Android counts differ only by their
		// argument: 0 feeds the standard figure, 2 the work-profile figure and 1 the device-owner
		// figure, so the arguments do not follow the property order.
		var usageModel = new PelbefenLicenseUse {
			AssetLimitUse = (int)await context.AssetRepository.GetTotalNonAgentAssets(),
			ConfigurationItemLimitUse = (int)await context.ConfigurationItemRepository.GetTotalNonPersonAndAssetConfigurationItems(),
			EndpointWindowsLimitUse = (int)await context.AgentRepository.GetTotalActiveWindowsAgents(),
			EndpointAndroidStandardLimitUse = (int)await context.AgentRepository.GetTotalActiveAndroidAgents(0),
			EndpointAndroidWorkProfileLimitUse = (int)await context.AgentRepository.GetTotalActiveAndroidAgents(2),
			EndpointAndroidDeviceOwnerLimitUse = (int)await context.AgentRepository.GetTotalActiveAndroidAgents(1),
			AgentServiceDeskLimitUse = (int)await context.PersonDAORepository.GetTotalAgentServiceDeskPersonsWithoutSystemPersons(),
			AgentManagementLimitUse = (int)await context.PersonDAORepository.GetTotalAgentManagementPersonsWithoutSystemPersons(),
			BusinessApproverLimitUse = (int)await context.PersonDAORepository.GetTotalBusinessApproverPersonsWithoutSystemPersons(),
		};
		return new CommandResult {
			Data = new List<PelbefenLicenseUse> { usageModel },
			CommandStatus = ResultStatus.OK
		};
	}
}
