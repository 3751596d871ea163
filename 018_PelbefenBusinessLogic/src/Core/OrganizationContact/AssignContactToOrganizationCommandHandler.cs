/*
 * Links an existing contact to an organization and rejects the call if that pair is already
 * linked. If the contact already has a relation record, that record is moved to the new
 * organization. Otherwise a new relation is created for the current DralaDexId. Either change is
 * written only at the single CommitAsync. The result carries the contact id, not a relation id.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Contact;
using Pelbefen.Web.DTO.Core.OrganizationContact.Commands;

namespace Pelbefen.BusinessLogic.Core.OrganizationContact
{
    /// <summary>
    /// Assign a contact to an organization.
    /// </summary>
    public class AssignContactToOrganizationCommandHandler : CreateCommandHandler<AssignContactToOrganizationCommand, ContactRelation>
    {
        public AssignContactToOrganizationCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

        protected override ICRUDDAORepository<ContactRelation> GetCRUDDAORepository()
        {
            return _context.ContactRelationRepository;
        }

        public override async Task<ICommandResult> Handle(AssignContactToOrganizationCommand request, CancellationToken cancellationToken)
        {
            // Returns a bool. When the pair is already linked, the method stops with Conflict
            // before anything is changed.
            var conctactRelation = _context.ContactRelationRepository.ExistsOrganizationContact(request.OrganizationId, request.ContactId, new DataQuery());

            if (conctactRelation)
            {
                return new CommandResult(ResultStatus.Conflict, "Contact has already been assigned to the organization!");
            }
            // Only the first relation returned for the contact is used. Any further relations for
            // it stay as they are.
            var contactEntity = (await _context.ContactRelationRepository.GetContact(request.ContactId, new DataQuery())).Data.FirstOrDefault();

            if (contactEntity is not null)
            {

                // Editing the relation replaces whatever organization it held before, so
                // reassigning moves the contact rather than adding a second link.
                contactEntity.OrganizationId = request.OrganizationId;

                await _context.ContactRelationRepository.EditAsync(contactEntity);
            }
            else
            {

                // Created only when the contact has no relation at all. It is stamped with local
                // server time and the context's DralaDexId.
                var contact = new ContactRelation
                {
                    Id = Guid.NewGuid(),
                    ContactId = request.ContactId,
                    OrganizationId = request.OrganizationId,
                    DralaDexId = _context.DralaDexId,
                    CreatedDate = DateTime.Now
                };

                await _context.ContactRelationRepository.AddAsync(contact);
            }
            // Both branches only stage changes in the repository. Nothing is stored until this
            // commit.
            await _context.CommitAsync();
            return new CommandResult(request.ContactId);
        }
    }
}
