/*
 * Places a person in a location structure inside that structure's organization, then fires the
 * matching business rules. Handle loads the location structure to learn its OrganizationId and
 * fetches every organization membership of request.Id. It then updates the membership for that
 * organization or adds a new one. Rules for EventType.AssignedLocationStructureToPerson run only
 * when CommitAsync reports a non-zero result, and the person id is returned either way.
 */
using AutoMapper;
using Microsoft.AspNetCore.Http;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Person.Commands;
using Pelbefen.Utilities.DataQueries;
using System;

// Revised: 2025-01-20_01 - Added AssignLocationStructureToPersonCommandHandler for updating person's location structure

namespace Pelbefen.BusinessLogic.Core.Person.CommandHandlers
{
    /// <summary>
    /// Assign Location Structure To Person Command Handler
    /// </summary>
    /// <seealso cref="Pelbefen.BusinessLogic.Common.Handlers.UpdateCommandHandler{Pelbefen.Web.DTO.Core.Person.Commands.AssignLocationStructureToPersonCommand,
    /// Pelbefen.Domain.Entities.Users.Person}" />
    public class AssignLocationStructureToPersonCommandHandler : UpdateCommandHandler<AssignLocationStructureToPersonCommand, Pelbefen.Domain.Entities.Users.Person>
    {
        /// <inheritdoc />
        public AssignLocationStructureToPersonCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider) : base(context, mapper, serviceProvider)
        {
        }

        /// <inheritdoc />
        protected override DataAccess.Core.Repositories.Common.ICRUDDAORepository<Pelbefen.Domain.Entities.Users.Person> GetCRUDDAORepository()
        {
            // This is the repository the base update handler uses. Handle itself writes through
            // OrganizationPersonRepository instead.
            return _context.PersonDAORepository;
        }

        /// <inheritdoc />
        public override async Task<ICommandResult> Handle(AssignLocationStructureToPersonCommand request, CancellationToken cancellationToken)
        {
            // Retrieve the LocationStructure
            var locationStructureResult = await _context.LocationStructureRepository.GetAsync(request.LocationStructureId);
            // Only the first returned record is used. Its OrganizationId decides which of the
            // person's membership rows is touched.
            var locationStructure = locationStructureResult.Data.FirstOrDefault();

            // Get existing OrganizationPerson record for this person and organization
            var organizationPersons = await _context.OrganizationPersonRepository.GetAllForPersonAsync(request.Id, new Utilities.DataQueries.DataQuery());
            // A person may belong to several organizations. The match is by organization, so
            // memberships in other organizations keep their own location structure.
            var existingOrgPerson = organizationPersons.Data.FirstOrDefault(x => x.OrganizationId == locationStructure.OrganizationId);

            // Update or create OrganizationPerson record
            if (existingOrgPerson != null)
            {
                // Update existing record
                if (existingOrgPerson.LocationStructureId != request.LocationStructureId)
                {
                    // The edit runs only when the id differs. If the same request is sent twice,
                    // the second queues no change, CommitAsync returns zero and the rules are not
                    // invoked.
                    existingOrgPerson.LocationStructureId = request.LocationStructureId;
                    await _context.OrganizationPersonRepository.EditAsync(existingOrgPerson);
                }
            }
            else
            {
                // Create new record if none exists
                var newOrgPerson = new Pelbefen.Domain.Entities.Organizations.OrganizationPerson
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = _context.DralaDexId,
                    OrganizationId = locationStructure.OrganizationId,
                    PersonId = request.Id,
                    LocationStructureId = request.LocationStructureId
                };
                // The new membership gets a fresh Guid and the context's DralaDexId, and it ties
                // the person, the organization and the location structure in one row.
                await _context.OrganizationPersonRepository.AddAsync(newOrgPerson);
            }

            // Commit changes
            if (await _context.CommitAsync() != 0)
            {
                // The rules receive a Person that carries only Id, so rule code sees no other
                // person fields.
                await new RulesInvoker(EventType.AssignedLocationStructureToPerson, new Pelbefen.Domain.Entities.Users.Person
                {
                    Id = request.Id
                },
                    _context,
                    iss).Invoke();
            }

            // The request's person id is returned whether or not anything was saved.
            return new CommandResult(request.Id);
        }
    }
}
