/*
 * Collects configuration entries for the requested keys, layering group-specific values over
 * ungrouped ones. It lists a null group id first, then, when a group is given, the ids from
 * GetHierarchyIdsWithoutRoot in the order that call returns them. It then calls GetByKeys once per
 * id and merges the results in that same order.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;


namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers
{

	public class GetConfigurationKeyValueListQueryHandler : IRequestHandler<GetConfigurationKeyValueListQuery, ICommandResult>
	{
		private DAOContext context;
		public GetConfigurationKeyValueListQueryHandler(DAOContext context)
		{
			this.context = context;
		}
		public async Task<ICommandResult> Handle(GetConfigurationKeyValueListQuery request, CancellationToken cancellationToken)
		{
			var configurationGroupIds = new List<Guid?>() { null };
			if (request.ConfigurationGroupId != null)
			{
				var ids = await context.ConfigurationGroup.GetHierarchyIdsWithoutRoot((Guid)request.ConfigurationGroupId);
				configurationGroupIds.AddRange(ids.Select(x => (Guid?)x));
			}
			var data = new DataAccessResult<Domain.Entities.Configurations.Configuration>();
			foreach (var configurationGroupId in configurationGroupIds)
			{
				var configurations = await context.Configuration.GetByKeys(request.Keys, configurationGroupId);
				foreach (var cfg in configurations.Data)
				{
					// Removing any earlier entry with the same key keeps one entry per key, and
					// the entry from the latest id wins. For example, key A stored ungrouped as 5
					// and in a hierarchy group as 7 comes back as 7.
					data.Data.RemoveAll(x => x.Key == cfg.Key);
					data.Data.Add(cfg);
				}
			}
			return new CommandResult(data) { CommandStatus = Utilities.ResultStatus.OK };
		}
	}
}
