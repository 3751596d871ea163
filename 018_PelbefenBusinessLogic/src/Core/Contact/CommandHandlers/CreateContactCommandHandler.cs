using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Contact.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Repositories.Common;

namespace Pelbefen.BusinessLogic.Core.Contact.CommandHandlers
{
    /// <summary>
    /// Handles creation of contacts, including their attribute values.
    /// </summary>
    public class CreateContactCommandHandler : CreateCommandHandler<CreateContactCommand, Domain.Entities.Core.Contact>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateContactCommandHandler"/> class.
        /// </summary>
        /// <param name="context">The data access context.</param>
        /// <param name="mapper">The object mapper.</param>
        public CreateContactCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Gets the CRUD repository for creating and managing entities.
        /// </summary>
        /// <returns>The CRUD repository interface.</returns>
        protected override ICRUDDAORepository<Domain.Entities.Core.Contact> GetCRUDDAORepository()
        {
            // The base handler uses this repository for contacts, while Handle below adds through
            // the same one.
            return _context.ContactRepository;
        }
        /// <summary>
        /// Handles a request for creating a contact, including its attribute values.
        /// </summary>
        /// <param name="request">The command containing the contact data.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The command result with the created entity ID.</returns>
        public async override Task<ICommandResult> Handle(CreateContactCommand request, CancellationToken cancellationToken)
        {
            // The id and DralaDexId are set before validation, so the attribute service gets
            // a contact that is already identified.
            var dao = new Domain.Entities.Core.Contact();
            dao.Id = Guid.NewGuid();
            dao.DralaDexId = _context.DralaDexId;
            AttributeService attributeService = new AttributeService(_context, MHModule.Structures, BusinessObjectType.Contact);
            // A non-empty validation message stops the handler before AddAsync, so nothing is
            // saved.
            string validationResult = await attributeService.Validate(dao, request.AttributeValues);
            if (!string.IsNullOrEmpty(validationResult))
                return new CommandResult(Utilities.ResultStatus.UnprocessableEntity, validationResult);
            // Mapping comes after validation, so only accepted attribute values reach the entity.
            await attributeService.Map(dao, request.AttributeValues);
            await GetCRUDDAORepository().AddAsync(dao);
            // Unlike cost centers, contacts have no attachment step, so the commit directly
            // follows the add.
            await _context.CommitAsync();
            return new CommandResult(dao.Id);
        }

    }
}
