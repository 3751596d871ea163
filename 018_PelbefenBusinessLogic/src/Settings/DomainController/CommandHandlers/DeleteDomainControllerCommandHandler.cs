/*
 * Deletes a domain controller entirely through the shared delete handler. The only specific part
 * is pointing the base at the context's domain controller repository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Web.DTO.Settings.DomainController.Commands;

namespace Pelbefen.BusinessLogic.Settings.DomainController.CommandHandlers
{
    internal class DeleteDomainControllerCommandHandler : DeleteCommandHandler<DeleteDomainControllerCommand, Domain.Entities.DataSources.DomainController>
    {
        public DeleteDomainControllerCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Same repository that the create, update and query handlers use for domain controllers.
        /// </summary>
        protected override ICRUDDAORepository<Domain.Entities.DataSources.DomainController> GetCRUDDAORepository()
        {
            return _context.DomainControllerRepository;
        }
    }
}
