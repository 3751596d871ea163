/*
 * Looks up the system attribute for asset attachments and, if one exists, sets AvailableForForm to
 * true and saves it with a commit; when the lookup returns null, nothing is edited or committed.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AssetAttachmentsAtrributeAwaiableForFormDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var aattachmentsAttribute = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.AssetAttachments);

            if (aattachmentsAttribute != null)
            {
                aattachmentsAttribute.AvailableForForm = true;

                await context.AttributeDefinitionDAORepository.EditAsync(aattachmentsAttribute);
                await context.CommitAsync();
            }
        }
    }
}
