/*
 * Fills in missing names and full path names for work log types. It loads every type with its name
 * and full-path translations, then gives the first two unnamed types the Duty and Overtime
 * translations, committing after each. Next it walks each type that has no full path name. A local
 * recursive function builds the parent's path first and then appends the child's name, using a
 * shared lookup by Id. A final commit saves these path edits.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Translations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class WorkLogTypeMissingFullPathNameDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var translationService = new Pelbefen.BusinessLogic.Services.Settings.TranslationService(context, null);

            var result = await context.WorkLogTypeRepository.GetAllAsync(new Utilities.DataQueries.DataQuery()
            {
                With = new List<string>() { nameof(WorklogTypeEF.Name)+"."+nameof(Translation.Entries), nameof(WorklogTypeEF.FullPathName) + "." + nameof(Translation.Entries) }
            });
            var all = result.Data;

            // If only one unnamed type exists, duty and overtime are the same entity, so it ends
            // up named Overtime.
            var defaultTypes = all.Where(x => x.Name == null).Take(2);
              
            var duty = defaultTypes.FirstOrDefault();
            var overtime = defaultTypes.LastOrDefault();
            if(duty is not null)
            {
                var translationDuty = Translation.Create("WorklogType_Duty", "Duty","Dyżur", "Pflicht");
                var nameTranslationDuty = await translationService.AddOrUpdateDO(translationDuty, "WorklogType_Duty");
                duty.NameId = nameTranslationDuty.Id;
                duty.Name = nameTranslationDuty;

                await context.WorkLogTypeRepository.EditAsync(duty);
                await context.CommitAsync();

            }
            if (overtime is not null)
            {
                var translationOvertime = Translation.Create("WorklogType_Overtime", "Overtime", "Nadgodziny", "im Laufe der Zeit");
                var nameTranslationOvertime = await translationService.AddOrUpdateDO(translationOvertime, "WorklogType_Overtime");
                overtime.NameId = nameTranslationOvertime.Id;
                overtime.Name = nameTranslationOvertime;
                await context.WorkLogTypeRepository.EditAsync(overtime);
                await context.CommitAsync();
            }

            // Every ParentId must be among the loaded types, or the lookup below throws.
            var byId = all.ToDictionary(x => x.Id);

            foreach (var type in all.Where(x => x.FullPathName is null))
            {
                await Process(type);
            }
            
            await context.CommitAsync();

            async Task Process(WorkLogType type)
            {
                // This check lets a parent built earlier for a sibling be skipped, so each path is
                // built only once.
                if (type.FullPathName is null)
                {
                    if (type.ParentId is not null)
                    {
                        var parent = byId[type.ParentId.Value];
                        await Process(parent);

                        // One entry is made per language in the parent's path. For example, a
                        // parent path "Work" and a child name "Duty" give "Work \ Duty".
                        var fullPathName = new Translation()
                        {
                            IsSystem = true,
                            Key = "WorkLogType_FullPathName",
                            Entries = parent.FullPathName.Entries.Select(parentEntry => new TranslationEntryDO()
                            {
                                LanguageCode = parentEntry.LanguageCode,
                                Text = parentEntry.Text + " \\ " + type.Name.GetText(parentEntry.LanguageCode)
                            }).ToList()
                        };

                        var fullPathNameTranslation = await translationService.AddOrUpdateDO(fullPathName, "WorkLogType_FullPathName");
                        type.FullPathName = fullPathNameTranslation ?? type.FullPathName;
                        type.FullPathNameId = fullPathNameTranslation?.Id ?? type.FullPathName?.Id;
                    }
                    else
                    {
                        // A root type reuses its own name translation as its full path.
                        type.FullPathName = type.Name;
                        type.FullPathNameId = type.Name.Id;
                    }

                    await context.WorkLogTypeRepository.EditAsync(type);
                }
            }
        }
    }
}
