/*
 * Seeds four system absence types, Leave, SickLeave, BusinessTrip and Other. Each has a fresh Guid
 * and a translated name in English, Polish, German and Spanish. They are staged one by one and
 * saved in a single commit.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.PersonAbsences;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class PersonAbsenceDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var absenceTypes = new[]
        {
            CreateAbsence(PersonAbsenceTypeCode.Leave, "Leave", "Zwolnienie", "Befreiung", "Exención", context),
            CreateAbsence(PersonAbsenceTypeCode.SickLeave, "Sick leave", "Zwolnienie lekarskie", "Krankenstand", "Baja por enfermedad", context),
            CreateAbsence(PersonAbsenceTypeCode.BusinessTrip, "Business trip", "Podróż służbowa", "Geschäftsreise", "Viaje de negocios", context),
            CreateAbsence(PersonAbsenceTypeCode.Other, "Other", "Inne", "Andere", "Otros", context),
        };
        // Every type is only staged by AddAsync, and none is written until the commit after the
        // loop.
        foreach (var absenceType in absenceTypes)
        {
            await context.PersonAbsenceTypeRepository.AddAsync(absenceType);
        }
        await context.CommitAsync();
    }

    /// <summary>
    /// The translation key is built from the code's enum name, for example SickLeave gives
    /// "PersonAbsenceType_Name_SickLeave". The four names are passed on in the order English,
    /// Polish, German, Spanish.
    /// </summary>
    private static PersonAbsenceType CreateAbsence(PersonAbsenceTypeCode? code, string nameEn, string namePl, string nameDe, string nameEs, DAOContext context)
    {
        return new PersonAbsenceType()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            SystemTypeCode = code,
            Name = Translation.CreateSystem(
                $"PersonAbsenceType_Name_{code}",
                nameEn,
                namePl,
                nameDe,
                nameEs)
        };
    }
}
