/*
 * Turns the CI attribute named CIDescription into the system CI description attribute by setting
 * its system attribute code. It does nothing if no such attribute is found.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models.Permissions;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Zmiana atrybutu opisu atrybutu na systemowy opis CI
    /// </summary>
    public class ChangeCIDescriptionSystemAttributeCodeDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // All CI attributes are loaded with no filter and a default query, then searched in
            // memory for an exact, case-sensitive name match, and only the first match is changed.
            var descriptionAttribute = (await context.AttributeDefinitionDAORepository.GetAllCIAttributes(null, new DataQuery())).Data!
                .FirstOrDefault(x => x.Name == "CIDescription");

            if (descriptionAttribute != null)
            {
                descriptionAttribute.SystemAttributeCode = SystemAttributeCode.CIDescription;

                await context.AttributeDefinitionDAORepository.EditAsync(descriptionAttribute);
                await context.CommitAsync();
            }
        }
    }
}
