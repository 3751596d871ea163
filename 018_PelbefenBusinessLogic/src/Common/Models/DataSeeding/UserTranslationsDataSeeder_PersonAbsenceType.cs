/*
 * Moves person absence type names and descriptions from the old plain fields into Translation
 * objects. It loads every type with its Name and Description entries, converts only where the new
 * field is null and the old one holds text, and commits all edits once. Types already converted
 * are skipped, so a second run changes nothing.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Converts person absence type names and descriptions the same way as UserTranslationsDataSeeder_IssueType.
/// </summary>
public class UserTranslationsDataSeeder_PersonAbsenceType : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var absenceTypes = await context.PersonAbsenceTypeRepository.GetAllAsync(new DataQuery().AddWith("Name.Entries").AddWith("Description.Entries"));
        foreach (var absenceType in absenceTypes.Data)
        {
            if (absenceType.Name == null && absenceType.NameOld != null)
            {
                // For example, a NameOld of "Vacation" gives the key
                // PersonAbsenceType_Vacation_Name, with "Vacation" passed as both texts. The
                // description key below is also built from NameOld.
                absenceType.Name = Translation.Create($"PersonAbsenceType_{absenceType.NameOld}_Name", absenceType.NameOld, absenceType.NameOld);
                await context.PersonAbsenceTypeRepository.EditAsync(absenceType);
            }

            if (absenceType.Description == null && absenceType.DescriptionOld != null)
            {
                absenceType.Description = Translation.Create($"PersonAbsenceType_{absenceType.NameOld}_Description", absenceType.DescriptionOld, absenceType.DescriptionOld);
                // When both fields are converted, EditAsync runs twice on the same entity, and the
                // single commit after the loop saves both.
                await context.PersonAbsenceTypeRepository.EditAsync(absenceType);
            }
        }

        await context.CommitAsync();
    }
}
