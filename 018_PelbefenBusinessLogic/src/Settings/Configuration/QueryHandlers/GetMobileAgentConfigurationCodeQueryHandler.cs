/*
 * Produces one mobile-agent configuration code chosen by the request's activation type. A
 * generator is built on each call from the injected data context and calling-user service. The
 * result always has OK status and holds one string element.
 */
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Utilities;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.AgentsInventory;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;

namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers;

public class GetMobileAgentConfigurationCodeQueryHandler : IRequestHandler<GetMobileAgentConfigurationCodeQuery, ICommandResult>
{
	private readonly DAOContext context;
	private readonly ICallingUserService callingUserService;

	public GetMobileAgentConfigurationCodeQueryHandler(DAOContext context, ICallingUserService callingUserService)
	{
		this.context = context;
		this.callingUserService = callingUserService;
	}


	public async Task<ICommandResult> Handle(GetMobileAgentConfigurationCodeQuery request, CancellationToken cancellationToken)
	{
		// Starts empty so that any activation type other than 0, 1 or 2 returns an empty string
		// instead of failing.
		var generatedCode = string.Empty;
		var mobileConfigurationCodeGenerator = new MobileConfigurationCodeGenerator(context, callingUserService);

		// 0 gives the standard code, 1 gives the device-owner code with the request's Simplified
		// flag passed through, and 2 gives the work-profile code.
		if (request.ActivationType == 0)
			generatedCode = await mobileConfigurationCodeGenerator.GenerateStandardCode(AgentActivationType.Standard);
		else if (request.ActivationType == 1)
			generatedCode = await mobileConfigurationCodeGenerator.GenerateDeviceOwnerCode(request.Simplified);
		else if (request.ActivationType == 2)
			generatedCode = await mobileConfigurationCodeGenerator.GenerateWorkProfileCode();

		return new CommandResult
		{
			Data = new[] { generatedCode },
			CommandStatus = ResultStatus.OK
		};
	}
}
