using AutoMapper;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Contact.Commands;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Users;
using System;

namespace Pelbefen.BusinessLogic.Core.Contact.CommandHandlers
{
    using Pelbefen.Domain.Entities.Users;
    /// <summary>
    /// Handles updates to contacts and recalculates group memberships of the persons linked to them.
    /// </summary>
    public class UpdateContactCommandHandler : UpdateCommandHandler<UpdateContactCommand, Domain.Entities.Core.Contact>
    {
        /// <summary>
        /// Injected and stored here, though Handle below does not use it.
        /// </summary>
        private readonly ILogger<UpdateContactCommandHandler> logger;
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateContactCommandHandler"/> class.
        /// </summary>
        /// <param name="context">The data access context.</param>
        /// <param name="mapper">The object mapper.</param>
        public UpdateContactCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider, ILogger<UpdateContactCommandHandler> logger) : base(context, mapper, serviceProvider)
        {
            this.logger = logger;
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
        /// Handles update of a contact and its attribute values.
        /// </summary>
        /// <param name="request">The command containing the updated data.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The command result with the updated entity ID.</returns>
        public override async Task<ICommandResult> Handle(UpdateContactCommand request, CancellationToken cancellationToken)
        {

            //Load contact
            var contact = _context.ContactRepository.GetAsync(request.Id,
                new DataQuery { With = new System.Collections.Generic.List<string> { "AttributeValues" } })
                .Result
                .Data
                .FirstOrDefault();
            if (contact == null)
                return new CommandResult(Utilities.ResultStatus.NotFound, "Contact not found.");

            // Validation and mapping follow the same order as create: validate, map, edit, then
            // commit.
            AttributeService attributeService = new AttributeService(_context, MHModule.Structures, BusinessObjectType.Contact);
            //Validation
            string validationResult = await attributeService.Validate(contact, request.AttributeValues);
            // Returning here skips both the commit and the membership recalculation.
            if (!string.IsNullOrEmpty(validationResult))
                return new CommandResult(Utilities.ResultStatus.UnprocessableEntity, validationResult);
            //Map attribute properties
            await attributeService.Map(contact, request.AttributeValues);
            await _context.ContactRepository.EditAsync(contact);


            // CommitAsync returns a count; zero means nothing was saved, so the recalculation is
            // skipped.
            var commit = await _context.CommitAsync();
            if(commit != 0)
            {
                //Recalculate group membership
                var personIds = await _context.PersonDAORepository.GetAllPersonIdsByContact(request.Id);
                foreach (var personId in personIds)
                {
                    // For persons flagged by IsJiraPerson, the Jira user id is cleared before
                    // rules run, for every linked person that has the flag.
                    if (await _context.PersonDAORepository.IsJiraPerson(personId))
                        await _context.PersonDAORepository.EditJiraUserId(personId, null);
                    // A Person with only Id set is passed, so the rules get no other person data
                    // from this handler.
                    var rulesInvoker = new RulesInvoker(EventType.UpdatedPersonContact,new Person() { Id = personId },_context, iss);
                    await rulesInvoker.Invoke();
                }
            }
            

            // Returns the contact id whether or not the commit saved any rows.
            return new CommandResult(contact.Id);
        }
    }
}
