/*
 * Creates the VIP person attribute as a Bit value with a CheckBoxGroup control in the HelpDesk
 * module, using one label for all four languages. It is added and committed without first being
 * looked up by system code.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class PersonIsVIPAttributeDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var personIsVIP = AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.HelpDesk,
                BusinessObjectType.Person, AttributeDataType.Bit, AttributeControlType.CheckBoxGroup, SystemAttributeCode.PersonIsVIP,
                "PersonIsVIP", "VIP", "VIP", "VIP", "VIP",
                false, true, true, false);

            await context.AttributeDefinitionDAORepository.AddAsync(personIsVIP);
            await context.CommitAsync();
        }
    }
}
