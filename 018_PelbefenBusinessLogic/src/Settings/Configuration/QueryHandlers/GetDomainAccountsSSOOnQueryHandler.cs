/*
 * Reports whether single sign-on for domain accounts is switched on for one DralaDex. A missing
 * DralaDex id is resolved to the last record from a system context, and the key is then read
 * through a context created for that id.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;


namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers
{

	/// <summary>
	/// Handler for Get DomainAccounts SSOOn Query
	/// </summary>
	public class GetDomainAccountsSSOOnQueryHandler : IRequestHandler<GetDomainAccountsSSOOnQuery, ICommandResult>
	{
		private readonly DAOContextFactory factory;

		public GetDomainAccountsSSOOnQueryHandler(
			DAOContextFactory factory
			)
		{
			this.factory = factory;
		}

		/// <summary>
		/// Get DomainAccountsSSOOn
		/// </summary>
		public async Task<ICommandResult> Handle(GetDomainAccountsSSOOnQuery request, CancellationToken cancellationToken)
		{
			// Last() needs at least one DralaDex record and throws on an empty list. The resolved
			// id is written back onto the request.
			if (request.DralaDexId == null)
			{
				using (var systemContext = factory.CreateContextForSystem())
					request.DralaDexId = (await systemContext.DralaDexRepository.GetAllAsync()).Data.Last().Id;
			}
			var data = (await factory.CreateContextForHorizon(request.DralaDexId.Value).Configuration.GetByKey(ConfigurationKey.DomainAccountsSSOOn)).Data;
			// No row means false; only a first value of exactly "1" means true.
			if (data.Count == 0)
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
					Data = new[] { data[0].Value == "1" },
					CommandStatus = Utilities.ResultStatus.OK
				};
			}
		}
	}
}
