/*
 * Reports whether Microsoft account authorization is switched on for a DralaDex entry. If the
 * request carries no id, the system context supplies one: the last entry the repository returns.
 * The setting is then read from the context created for that id. The answer is true only when the
 * stored value is exactly "1", and false when no entry exists.
 */
using Pelbefen.Utilities;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;

namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers;

public class GetMicrosoftAccountAuthorizationOnQueryHandler : IRequestHandler<GetMicrosoftAccountAuthorizationOnQuery, ICommandResult>
{
	private readonly DAOContextFactory factory;
	public GetMicrosoftAccountAuthorizationOnQueryHandler(DAOContextFactory factory)
	{
		this.factory = factory;
	}

	public async Task<ICommandResult> Handle(GetMicrosoftAccountAuthorizationOnQuery request, CancellationToken cancellationToken)
	{

		if (request.DralaDexId == null)
		{
			using var systemContext = factory.CreateContextForSystem();
			var defManageHorizion = await systemContext.DralaDexRepository.GetAllAsync();
			// Last() throws if the repository returns no entries. The chosen id is written back
			// onto the request object itself.
			request.DralaDexId = defManageHorizion.Data.Last().Id;
		}
		using var context = factory.CreateContextForHorizon(request.DralaDexId.Value);
		var dataAccessResult = await context.Configuration.GetByKey(ConfigurationKey.MicrosoftAccountAuthorization);

		if (dataAccessResult.Data.Count == 0)
		{
			return new CommandResult
			{
				Data = new[] {false},
				CommandStatus = ResultStatus.OK
			};
		}

		return new CommandResult
		{
			Data = new[] {dataAccessResult.Data[0].Value == "1"},
			CommandStatus = ResultStatus.OK
		};
	}
}
