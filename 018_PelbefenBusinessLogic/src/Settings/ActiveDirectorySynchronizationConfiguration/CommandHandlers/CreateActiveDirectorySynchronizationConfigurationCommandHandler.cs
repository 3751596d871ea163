/*
 * Creates directory-service synchronization configurations by giving the shared
 * CreateCommandHandler the repository to write to.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Synchronization;
using Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration.Commands;

namespace Pelbefen.BusinessLogic.Settings.ActiveDirectorySynchronizationConfiguration.CommandHandlers
{
	public class CreateActiveDirectorySynchronizationConfigurationCommandHandler : CreateCommandHandler<CreateActiveDirectorySynchronizationConfigurationCommand, DirectoryServiceSynchronizationConfiguration>
	{
		public CreateActiveDirectorySynchronizationConfigurationCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
		{
		}

		/// <summary>
		/// The base handler performs the insert through the repository returned here. The delete,
		/// update and query handlers use the same context property.
		/// </summary>
		protected override ICRUDDAORepository<DirectoryServiceSynchronizationConfiguration> GetCRUDDAORepository()
		{
			return _context.DirectoryServiceSynchronizationConfiguration;
		}
	}
}
