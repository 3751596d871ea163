/*
 * Reconciles a person's links to contacts, user logins and organization-person entries against a
 * wanted list of ids, working directly on repositories of the shared DAOContext. UpdateContacts
 * syncs both ways: it adds relations for new ids and removes those no longer listed.
 * UpdateUserLogins and UpdateOrganizationPerson only remove records whose ids are missing from the
 * list; they add nothing. None of the methods calls a commit on the context.
 */
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Core.Services;

public class PersonRelationService
{
    private readonly DAOContext context;

    public PersonRelationService(DAOContext context)
    {
        this.context = context;
    }
    public async Task UpdateContacts(Guid personId, List<Guid> contactIds)
    {
        var existingRelations = (await context.ContactRelationRepository.GetPersonContactRelations(personId)).Data;

        // Example: existing contacts {A, B} and contactIds {B, C} add C, remove A and leave B
        // untouched. An id listed twice in contactIds is added twice.
        var relationsToAdd = contactIds
            .Where(id => !existingRelations.Any(d => d.ContactId == id))
            .ToList();

        var relationsToRemove = existingRelations
            .Where(d => !contactIds.Any(id => id == d.ContactId))
            .ToList();

        foreach (var contactRelationId in relationsToAdd)
        {
            // Each new relation gets a fresh Guid, the context's DralaDexId and a UTC creation
            // time.
            var newPersonProperty = new Domain.Entities.Core.ContactRelation
            {
                Id = Guid.NewGuid(),
                ContactId = contactRelationId,
                PersonId = personId,
                DralaDexId = context.DralaDexId,
                CreatedDate = DateTime.UtcNow
            };
            await context.ContactRelationRepository.AddAsync(newPersonProperty);
        }

        // Remove the relations that are no longer required
        foreach (var relation in relationsToRemove)
        {
            await context.ContactRelationRepository.RemoveAsync(relation.Id);
        }
    }

    public async Task UpdateUserLogins(Domain.Entities.Users.Person person, List<Guid> userLoginIds)
    {
        // The login records' own Id values are compared with userLoginIds. An empty list therefore
        // removes every current login of the person.
        var currentUserLogins = (await context.UserLoginRepository.GetAllForPersonAsync(person.Id, new DataQuery())).Data;
        var loginsToRemove = new List<Guid>();
        foreach (var login in currentUserLogins)
        {
            if (!userLoginIds.Contains(login.Id))
                loginsToRemove.Add(login.Id);
        }

        // Remove the relations that are no longer required
        foreach (var relationId in loginsToRemove)
        {
            await context.UserLoginRepository.RemoveAsync(relationId);
        }


    }

    public async Task UpdateOrganizationPerson(Domain.Entities.Users.Person person, List<Guid> opIds)
        {
            // As with logins, each entry's own Id is matched against opIds, and an empty opIds
            // removes all of the person's entries.
            var currentOPs = (await context.OrganizationPersonRepository.GetAllForPersonAsync(person.Id, new DataQuery())).Data;
            var opsToRemove = new List<Guid>();
            foreach (var login in currentOPs)
            {
                if (!opIds.Contains(login.Id))
                    opsToRemove.Add(login.Id);
            }

            foreach (var relationId in opsToRemove)
            {
                await context.OrganizationPersonRepository.RemoveAsync(relationId);
            }
        }


    }
