/*
 * Reports whether anonymous issue creation from the login page is switched on for one DralaDex.
 * When the request names no DralaDex, a short-lived system context picks the id of the last record
 * from GetAllAsync and stores it on the request. The setting is then read through a context
 * created for that id.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;


namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers
{

	public class GetCreateAnonymousIssuesFromLoginPageOnQueryHandler : IRequestHandler<GetCreateAnonymousIssuesFromLoginPageOnQuery, ICommandResult>
	{
		private readonly DAOContextFactory factory;

		public GetCreateAnonymousIssuesFromLoginPageOnQueryHandler(
			DAOContextFactory factory
			)
		{
			this.factory = factory;
		}

		public async Task<ICommandResult> Handle(GetCreateAnonymousIssuesFromLoginPageOnQuery request, CancellationToken cancellationToken)
		{
			if (request.DralaDexId == null)
			{
				using (var systemContext = factory.CreateContextForSystem())
					request.DralaDexId = (await systemContext.DralaDexRepository.GetAllAsync()).Data.Last().Id;
			}
			var result = await factory.CreateContextForHorizon(request.DralaDexId.Value).Configuration.GetByKey(ConfigurationKey.CreateAnonymousIssuesFromLoginPage);
			// No stored row gives false. Otherwise only the exact value "1" gives true, so "0" or
			// "true" both give false.
			if (result.Data.Count == 0)
			{
				return new CommandResult
				{
					Data = new[] { false },
					CommandStatus = Utilities.ResultStatus.OK
				};
			}
			else
			{
				return new CommandResult
				{
					Data = new[] { result.Data[0].Value == "1" },
					CommandStatus = Utilities.ResultStatus.OK
				};
			}

		}
	}
}
