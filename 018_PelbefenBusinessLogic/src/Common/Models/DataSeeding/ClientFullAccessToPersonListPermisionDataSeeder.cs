/*
 * Adds the ClientFullAccessToPersonList permission, named by its enum member's ToString, as a
 * child of the first permission that GetAll returns for the FullAccessToUserPortal code, then
 * commits.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class ClientFullAccessToPersonListPermisionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var agentPermissions = (await context.Permissions.GetAll((int)PermissionCode.FullAccessToUserPortal))
                .Data
                .FirstOrDefault(); 

            // The enum cast to int gives the numeric code; ParentId places the new permission
            // under the portal permission found above.
            var permission = new Permission((int)PermissionCode.ClientFullAccessToPersonList, PermissionCode.ClientFullAccessToPersonList.ToString(), context.DralaDexId)
            {
                ParentId = agentPermissions.Id
            };

            await context.Permissions.AddAsync(permission);
            await context.CommitAsync();
        }
    }
}
