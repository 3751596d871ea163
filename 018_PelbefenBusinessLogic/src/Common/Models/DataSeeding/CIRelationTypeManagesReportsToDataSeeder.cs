/*
 * Seeds the system relation type "manages / reports to" and permits it between two Person CIs.
 * When the Person CI type lookup returns null, the method returns before creating anything.
 * Otherwise the relation type and a permit with Person as both parent and child are added and
 * saved by one CommitAsync.
 */
using Pelbefen.Shared;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Shared.AssetManagement;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class CIRelationTypeManagesReportsToDataSeeder : IDataSeeder
{
    /// <summary>
    /// Seeds CMDB relation type between two instances of the “Person” CI.
    /// </summary>
    public async Task SeedDataAsync(DAOContext context)
    {
        var personCITypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.Person);

        if (personCITypeId == null) return;

        // The key "manager" comes first, then six forward names and six inverse names in matching
        // language order.
        var relationType = CIRelationType.CreateSystem(
            "manager", "manages", "jest przełożonym dla", "ist vorgesetzter von", "es responsable de", "quản lý", "geeft leiding aan",
            "reports to", "podlega", "berichtet an", "reporta a", "báo cáo cho", "rapporteert aan",
            SystemCIRelationCode.CIRelation_Manages_Reports_To);

        // The permit takes the relation type's id from the object just built, before either entity
        // is added.
        var permit = CIRelationPermit.Create(personCITypeId.Value, personCITypeId.Value, relationType.Id);

        await context.CIRelationTypesRepository.AddAsync(relationType);
        await context.CIRelationPermitRepository.AddAsync(permit);

        await context.CommitAsync();
    }
}
