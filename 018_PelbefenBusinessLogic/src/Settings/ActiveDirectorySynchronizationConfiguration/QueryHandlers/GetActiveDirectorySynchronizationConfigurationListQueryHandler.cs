/*
 * Returns lists of directory-service synchronization configurations. The handler replaces the base
 * list handling with a direct repository call that receives the whole query.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Synchronization;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration.Queries;

namespace Pelbefen.BusinessLogic.Settings.ActiveDirectorySynchronizationConfiguration.QueryHandlers
{
	public class GetActiveDirectorySynchronizationConfigurationListQueryHandler : GetListQueryHandler<GetActiveDirectorySynchronizationConfigurationsListQuery, DirectoryServiceSynchronizationConfiguration>
	{
		public GetActiveDirectorySynchronizationConfigurationListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
		{
		}

		/// <summary>
		/// Required by GetListQueryHandler. The Handle override below calls the context property
		/// directly instead.
		/// </summary>
		protected override IReadDAORepository<DirectoryServiceSynchronizationConfiguration> GetReadDAORepository()
		{
			return _context.DirectoryServiceSynchronizationConfiguration;
		}

		/// <summary>
		/// Passes the request object straight to GetAllAsync, so any paging or filtering it carries
		/// is applied there. The result is wrapped in a CommandResult.
		/// </summary>
		public override async Task<ICommandResult> Handle(GetActiveDirectorySynchronizationConfigurationsListQuery request, CancellationToken cancellationToken)
		{
			return new CommandResult(await _context.DirectoryServiceSynchronizationConfiguration.GetAllAsync(request));
		}
	}
}
