/*
 * Copies first and last names from person records onto document-person relations. For each
 * relation with a PersonId, it reads both names through PersonDAORepository and writes them with
 * EditPersonFirstLastName. Relations without a PersonId are skipped.
 */
using Pelbefen.BusinessLogic.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class DocumentRelationUpdatePersonFirstLastNameDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var docRelations = (await context.DocumentRelationRepository.GetDocumentPersonRelations()).Data.ToList();
        foreach (var r in docRelations)
        {
            if (r.PersonId.HasValue)
            {
                var fistName = await context.PersonDAORepository.GetPersonFirstName(r.PersonId);
                var lastName = await context.PersonDAORepository.GetPersonLastName(r.PersonId);
                await context.DocumentRelationRepository.EditPersonFirstLastName(r.Id, fistName, lastName);
            }
        }
    }
}
