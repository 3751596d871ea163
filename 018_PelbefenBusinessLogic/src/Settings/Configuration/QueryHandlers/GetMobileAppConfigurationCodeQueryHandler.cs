/*
 * Returns the mobile app configuration code as a one-element OK result. The code comes from a
 * generator built for each request from the injected data context and calling-user service.
 */
using Pelbefen.Utilities;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.AgentsInventory;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;

namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers;

public class GetMobileAppConfigurationCodeQueryHandler : IRequestHandler<GetMobileAppConfigurationCodeQuery, ICommandResult>
{
	private readonly DAOContext context;
	private readonly ICallingUserService callingUserService;

	public GetMobileAppConfigurationCodeQueryHandler(DAOContext context, ICallingUserService callingUserService)
	{
		this.context = context;
		this.callingUserService = callingUserService;
	}


	public async Task<ICommandResult> Handle(GetMobileAppConfigurationCodeQuery request, CancellationToken cancellationToken)
	{
		// The empty starting value is always replaced by the generator's result before the return,
		// and no property of the request is read.
		var generatedCode = string.Empty;
		var mobileConfigurationCodeGenerator = new MobileConfigurationCodeGenerator(context, callingUserService);

		// There is no exception handling here, so a failure inside the generator propagates to the
		// caller.
		generatedCode = await mobileConfigurationCodeGenerator.GenerateAppConfigurationCode();

		return new CommandResult
		{
			Data = new[] {generatedCode},
			CommandStatus = ResultStatus.OK
		};
	}
}
