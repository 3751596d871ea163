/*
 * Returns the AuthorizationOptions:Disable2FactorAuthenticationUsers flag from application
 * configuration, not from the database, as a one-item Data array with status OK.
 */
using MediatR;
using Microsoft.Extensions.Configuration;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;

namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers;

public class GetDisable2FactorAuthenticationQueryHandler : IRequestHandler<GetDisable2FactorAuthenticationQuery, ICommandResult>
{
	private readonly IConfiguration _configuration;

	public GetDisable2FactorAuthenticationQueryHandler(IConfiguration configuration)
	{
		_configuration = configuration;
	}

	public async Task<ICommandResult> Handle(GetDisable2FactorAuthenticationQuery request, CancellationToken cancellationToken)
	{
		var disable2FactorSection = _configuration.GetSection("AuthorizationOptions");
		// A missing section or key yields true through the default argument. A value that cannot
		// be converted to bool makes GetValue throw.
		var disable2Factor = disable2FactorSection?.GetValue<bool>("Disable2FactorAuthenticationUsers", true) ?? true;
		return new CommandResult
		{
			Data = new[] { disable2Factor },
			CommandStatus = Utilities.ResultStatus.OK
		};
	}
}
