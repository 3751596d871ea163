/*
 * Clears the removal date, the remover id and the remover reference on every CI relation that
 * GetAllRemoved returns, editing each one in turn, and commits all the edits together after the
 * loop; an empty result just commits with nothing edited.
 */
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class ClearRemoveDataFromCIRelationDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var allRemovedCIRelations = (await context.CIRelationRepository.GetAllRemoved()).Data;

            foreach (var ciRelation in allRemovedCIRelations)
            {
                ciRelation.RemovedDate = null;
                ciRelation.RemovedByUserId = null;
                ciRelation.RemovedBy = null;
                await context.CIRelationRepository.EditAsync(ciRelation);
            }
            await context.CommitAsync();
        }
    }
}
