/*
 * Returns the stored value for one configuration key as a one-element Data array with status OK.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;


namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers
{

	public class GetConfigurationValueQueryHandler : IRequestHandler<GetConfigurationValueQuery, ICommandResult>
	{
		private readonly DAOContext context;
		public GetConfigurationValueQueryHandler(DAOContext context)
		{
			this.context = context;
		}
		public async Task<ICommandResult> Handle(GetConfigurationValueQuery request, CancellationToken cancellationToken)
		{
			// Whatever GetValueByKey returns for the key, an unknown key included, is wrapped
			// unchanged, so this handler never reports NotFound itself.
			var result = await context.Configuration.GetValueByKey(request.Key);
			return new CommandResult
			{
				Data = new[] { result },
				CommandStatus = Utilities.ResultStatus.OK
			};
		}
	}
}
