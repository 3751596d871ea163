/*
 * Clears the Mask of every protocol definition that is not Custom and leaves custom definitions
 * untouched. Each definition is edited in turn and one commit at the end saves them all; when
 * nothing matches, only the commit runs.
 */
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class RemoveOldProtocolDefinitionMaskDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var protocolDefinitions = (await context.ProtocolDefinitionRepository.GetAllAsync()).Data
                .Where(x => !x.Custom).ToList();
            foreach (var protocolDefinition in protocolDefinitions)
            {
                protocolDefinition.Mask = null;
                await context.ProtocolDefinitionRepository.EditAsync(protocolDefinition);
            }
            await context.CommitAsync();
        }
    }
}
