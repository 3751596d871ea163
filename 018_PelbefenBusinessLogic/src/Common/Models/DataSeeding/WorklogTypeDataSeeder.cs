/*
 * Adds two work log types, Duty and Overtime, each named through Translation.Create from a key and
 * three localized texts. Both are saved with one commit.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Translations;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class WorklogTypeDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var worklogTypeDuty = new WorkLogType()
            {
                Name = Translation.Create("WorklogType_Duty", "Duty", "Dyżur", "Pflicht")
            };

            var worklogTypeOvertime = new WorkLogType()
            {
                Name = Translation.Create("WorklogType_Overtime", "Overtime", "Nadgodziny", "im Laufe der Zeit")
            };

            await context.WorkLogTypeRepository.AddAsync(worklogTypeDuty);
            await context.WorkLogTypeRepository.AddAsync(worklogTypeOvertime);
            await context.CommitAsync();
        }
    }
}
