/*
 * Deletes a FileRepository through the generic DeleteCommandHandler; this class only supplies the
 * store that holds these records.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Resources;
using Pelbefen.Web.DTO.Core.FileRepository.Commands;

namespace Pelbefen.BusinessLogic.Core.FileRepository.CommandHandlers
{
    /// <summary>
    /// Implementation of logic for removing a FileRepository.
    /// </summary>
    public class RemoveFileRepositoryCommandHandler : DeleteCommandHandler<RemoveFileRepositoryCommand, Domain.Entities.Resources.FileRepository>
    {
        public RemoveFileRepositoryCommandHandler(DAOContext context, IMapper mapper): base(context, mapper)
        {}

        /// <summary>
        /// The base handler performs the delete through the repository returned here, using the
        /// DAOContext given to the constructor.
        /// </summary>
        protected override ICRUDDAORepository<Domain.Entities.Resources.FileRepository> GetCRUDDAORepository()
        {
            return _context.FileRepositoryDAORepository;
        }
    }
}
