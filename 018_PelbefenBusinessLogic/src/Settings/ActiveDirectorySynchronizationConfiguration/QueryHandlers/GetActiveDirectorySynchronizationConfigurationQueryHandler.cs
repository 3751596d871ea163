/*
 * Returns a single directory-service synchronization configuration. The lookup is left to
 * GetQueryHandler.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Synchronization;
using Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration.Queries;

namespace Pelbefen.BusinessLogic.Settings.ActiveDirectorySynchronizationConfiguration.QueryHandlers
{
	public class GetActiveDirectorySynchronizationConfigurationQueryHandler : GetQueryHandler<GetActiveDirectorySynchronizationConfigurationQuery, DirectoryServiceSynchronizationConfiguration>
	{
		public GetActiveDirectorySynchronizationConfigurationQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
		{
		}

		/// <summary>
		/// Gives the base query handler the repository to read from.
		/// </summary>
		protected override IReadDAORepository<DirectoryServiceSynchronizationConfiguration> GetReadDAORepository()
		{
			return _context.DirectoryServiceSynchronizationConfiguration;
		}
	}
}
