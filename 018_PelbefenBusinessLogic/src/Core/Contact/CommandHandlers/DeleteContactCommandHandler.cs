using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Core.Contact.Commands;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Core.Contact.CommandHandlers
{
    /// <summary>
    /// Handles removal of contacts that are not assigned to any organization.
    /// </summary>
    public class DeleteContactCommandHandler : DeleteCommandHandler<DeleteContactCommand, Domain.Entities.Core.Contact>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteContactCommandHandler"/> class.
        /// </summary>
        /// <param name="context">The data access context.</param>
        /// <param name="mapper">The object mapper.</param>
        public DeleteContactCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Gets the CRUD repository for creating and managing entities.
        /// </summary>
        /// <returns>The CRUD repository interface.</returns>
        protected override ICRUDDAORepository<Domain.Entities.Core.Contact> GetCRUDDAORepository()
        {
            return _context.ContactRepository;
        }

        /// <summary>
        /// Overrides the base delete to add a guard before it.
        /// </summary>
        public async override Task<ICommandResult> Handle(DeleteContactCommand request, CancellationToken cancellationToken)
        {
            // A contact still linked to any organization is not deleted; the caller gets Conflict
            // and the base delete never runs.
            if (_context.ContactRepository.CheckIfContactIsInAnyOrganizations(request.Id))
            {
                return new CommandResult(ResultStatus.Conflict);
            }
            // Only contacts with no organization links reach the base delete.
            return await base.Handle(request, cancellationToken);
        }
    }
}
