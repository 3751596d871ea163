/*
 * Deletes directory-service synchronization configurations by supplying their repository to the
 * shared DeleteCommandHandler.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Synchronization;
using Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration.Commands;

namespace Pelbefen.BusinessLogic.Settings.ActiveDirectorySynchronizationConfiguration.CommandHandlers
{
	internal class DeleteActiveDirectorySynchronizationConfigurationCommandHandler : DeleteCommandHandler<DeleteActiveDirectorySynchronizationConfigurationCommand, DirectoryServiceSynchronizationConfiguration>
	{
		public DeleteActiveDirectorySynchronizationConfigurationCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
		{
		}

		/// <summary>
		/// Tells the base handler which repository to delete from. The delete logic itself lives in
		/// DeleteCommandHandler.
		/// </summary>
		protected override ICRUDDAORepository<DirectoryServiceSynchronizationConfiguration> GetCRUDDAORepository()
		{
			return _context.DirectoryServiceSynchronizationConfiguration;
		}
	}
}
