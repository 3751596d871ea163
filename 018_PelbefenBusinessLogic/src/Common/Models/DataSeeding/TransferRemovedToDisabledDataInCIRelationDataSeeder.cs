/*
 * For every CI relation returned by GetAllDisabled, copies the removal user, user id and date into
 * the matching disabled fields, then commits once after the loop.
 */
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Relations;

public class TransferRemovedToDisabledDataInCIRelationDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        List<CIRelation> disabledCiRelations = (await context.CIRelationRepository.GetAllDisabled()).Data;

        foreach (CIRelation disabledCiRelation in disabledCiRelations)
        {
            // The values are copied as they are, so a null removal field becomes a null disabled
            // field.
            disabledCiRelation.DisabledBy = disabledCiRelation.RemovedBy;
            disabledCiRelation.DisabledByUserId = disabledCiRelation.RemovedByUserId;
            disabledCiRelation.DisabledDate = disabledCiRelation.RemovedDate;

            await context.CIRelationRepository.EditAsync(disabledCiRelation);
        }

        await context.CommitAsync();
    }
}
