/*
 * Adds the ClientFullAccessToPersonAbsence permission, named after its code, beneath the first
 * permission that GetAll(554) returns, and commits it without granting it to any role.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class PersonAbsenceClientPermissionDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // Only the first entry in the Data of GetAll(554) is used as the parent, and any further
        // entries are ignored.
        var dataAccessParent = (await context.Permissions.GetAll(554)).Data.FirstOrDefault();
        var permission = new Permission(
            (int)PermissionCode.ClientFullAccessToPersonAbsence,
            PermissionCode.ClientFullAccessToPersonAbsence.ToString(),
            context.DralaDexId)
        {
            ParentId = dataAccessParent.Id
        };
        await context.Permissions.AddAsync(permission);

        await context.CommitAsync();
    }
}
