/*
 * Retitles the details-panel widget definitions whose parameters select panel type 26, then
 * renames two rule action types. Widget titles are changed on tracked entities and saved by one
 * commit. The two rule-action renames go through the repository afterwards, with English, Polish
 * and German texts.
 */
using Pelbefen.Domain.Entities.HelpDesk;
using Microsoft.EntityFrameworkCore;
using Pelbefen.BusinessLogic.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Models.Dashboards;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using System;
using System.Threading.Tasks;
using static Pelbefen.Shared.Dashboards.WidgetParameters;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class OpinionAssessmentOnChangeRenameDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        // Spaces are removed and the text is lowercased before matching. This way JSON such as
        // "panelType": 26 or "PanelType":26 matches the key "paneltype":26. Title entries are
        // included so the loop can edit them.
        var wgListOld = await context.WidgetDefinitionRepository.Entity
            .Include(x => x.Title.Entries)
            .Where(x => x.Type == "IssueDetailsPanelWidget" && x.Parameters.Replace(" ", "").ToLower().Contains("\"paneltype\":26"))
            .ToListAsync();
        
        foreach (var wgOld in wgListOld)
        {
            // First needs a Polish, an English and a German entry on each matched title. A title
            // without one makes the seeder throw. Any other language entry keeps its text.
            wgOld.Title.Entries.First(e => e.LanguageCode == LanguageCode.PL_PL).Text = "Opinia/Ocena zmiany";
            wgOld.Title.Entries.First(e => e.LanguageCode == LanguageCode.EN_US).Text = "Opinion/Assessment for change";
            wgOld.Title.Entries.First(e => e.LanguageCode == LanguageCode.DE_DE).Text = "Meinung/Einschätzung zur Veränderung";
        }
        
        await context.CommitAsync();
        
        // These renames run after the widget commit. Both pass English, Polish and German names,
        // in that order.
        await context.RuleActionTypeRepository.Rename((int)Pelbefen.Shared.RuleActionTypeEnum.PelbefenTransferIssueComment, "[PELBEFEN] Issue latest comment transfer", "[PELBEFEN] Przekaż ostatni komentarz zgłoszenia", "[PELBEFEN] Ausgabe der neuesten Kommentarübertragung");
        await context.RuleActionTypeRepository.Rename((int)Pelbefen.Shared.RuleActionTypeEnum.PelbefenTransferIssue, "[KR] [PELBEFEN] Issue transfer", "[KR] [PELBEFEN] Przekaż zgłoszenie", "[KR] [PELBEFEN] Ausgabe übertragen");
    }
}
