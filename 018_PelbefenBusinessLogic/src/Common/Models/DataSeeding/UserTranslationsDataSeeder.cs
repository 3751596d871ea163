/*
 * Moves plain-text names, titles, labels and content of several entity kinds into translation
 * records. For each kind it loads all rows together with their existing translation entries. For
 * every row whose translated field is still null while the old text field is set, it builds a
 * translation from the old text and saves the row through its repository. Rows that already have a
 * translation, or have no old text, are skipped, so a second run does not redo what the first one
 * did. All edits are saved by one commit at the end.
 */
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class UserTranslationsDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var issueStatuses = await context.IssueStatusRepository.GetAllAsync(new DataQuery().AddWith("Name.Entries"));
        foreach (var issueStatus in issueStatuses.Data)
        {
            if (issueStatus.Name == null && issueStatus.NameOld != null)
            {
                // The key is built from the entity kind and the old text, e.g. a status whose
                // NameOld is "Open" gets the key "IssueStatus_Open_Name". The old text is also
                // passed for both remaining arguments of Translation.Create.
                issueStatus.Name = Translation.Create($"IssueStatus_{issueStatus.NameOld}_Name", issueStatus.NameOld, issueStatus.NameOld);
                await context.IssueStatusRepository.EditAsync(issueStatus);
            }
        }

        var issuePriorities = await context.IssuePriorityRepository.GetAllAsync(new DataQuery().AddWith("Name.Entries"));
        foreach (var issuePriority in issuePriorities.Data)
        {
            if (issuePriority.Name == null && issuePriority.NameOld != null)
            {
                // Because keys come from the text, two rows with the same old name produce the
                // same key string.
                issuePriority.Name = Translation.Create($"IssuePriority_{issuePriority.NameOld}_Name", issuePriority.NameOld, issuePriority.NameOld);
                await context.IssuePriorityRepository.EditAsync(issuePriority);
            }
        }

        var issueUrgency = await context.IssueUrgencyRepository.GetAllAsync(new DataQuery().AddWith("Name.Entries"));
        foreach (var issueUrg in issueUrgency.Data)
        {
            if (issueUrg.Name == null && issueUrg.NameOld != null)
            {
                issueUrg.Name = Translation.Create($"IssueUrgency_{issueUrg.NameOld}_Name", issueUrg.NameOld, issueUrg.NameOld);
                await context.IssueUrgencyRepository.EditAsync(issueUrg);
            }
        }

        var issueImpact = await context.IssueImpactRepository.GetAllAsync(new DataQuery().AddWith("Name.Entries"));
        foreach (var issueImp in issueImpact.Data)
        {
            if (issueImp.Name == null && issueImp.NameOld != null)
            {
                issueImp.Name = Translation.Create($"IssueImpact_{issueImp.NameOld}_Name", issueImp.NameOld, issueImp.NameOld);
                await context.IssueImpactRepository.EditAsync(issueImp);
            }
        }

        var issueCategories = await context.IssueCategoryRepository.GetAllAsync(new DataQuery().AddWith("Name.Entries").AddWith("Description.Entries").AddWith("FullPathName.Entries"));
        foreach (var issueCat in issueCategories.Data)
        {
            // Name and Description are checked separately, so a category may get one, both or
            // neither translation. EditAsync may therefore run twice on the same row in one pass.
            if (issueCat.Name == null && issueCat.NameOld != null)
            {
                issueCat.Name = Translation.Create($"IssueCategory_{issueCat.NameOld}_Name", issueCat.NameOld, issueCat.NameOld);

                await context.IssueCategoryRepository.EditAsync(issueCat);
            }

            if (issueCat.Description == null && issueCat.DescriptionOld != null)
            {
                // The description key embeds the whole old description text, e.g. DescriptionOld
                // "Printers" gives "IssueCategory_Printers_Description".
                issueCat.Description = Translation.Create($"IssueCategory_{issueCat.DescriptionOld}_Description", issueCat.DescriptionOld, issueCat.DescriptionOld);
                await context.IssueCategoryRepository.EditAsync(issueCat);
            }
        }

        var widgets = await context.WidgetDefinitionRepository.GetAllAsync(new DataQuery().AddWith("Title.Entries"));
        foreach (var widget in widgets.Data)
        {
            if (widget.Title == null && widget.TitleOld != null)
            {
                widget.Title = Translation.Create($"WidgetDefinition_{widget.TitleOld}_Title", widget.TitleOld, widget.TitleOld);
                await context.WidgetDefinitionRepository.EditAsync(widget);
            }
        }

        var attributeDefinitions = await context.AttributeDefinitionDAORepository.GetAllAsync(new DataQuery().AddWith("Label.Entries"));
        foreach (var attributeDefinition in attributeDefinitions.Data)
        {
            // This sets the Label whose Key the registration form seeder wraps in "#{...}". If
            // Label is still null when that seeder runs, it fails at Label.Key.
            if (attributeDefinition.Label == null && attributeDefinition.LabelOld != null)
            {
                attributeDefinition.Label = Translation.Create($"AttributeDefinition_{attributeDefinition.LabelOld}_Label", attributeDefinition.LabelOld, attributeDefinition.LabelOld);
                await context.AttributeDefinitionDAORepository.EditAsync(attributeDefinition);
            }
        }

        // Channel keys start with "CommunicationChanel_", spelled as written.
        var communicationChannels = await context.CommunicationChanelRepository.GetAllAsync(new DataQuery().AddWith("Name.Entries"));
        foreach (var communicationChanel in communicationChannels.Data)
        {
            if (communicationChanel.Name == null && communicationChanel.NameOld != null)
            {
                communicationChanel.Name = Translation.Create($"CommunicationChanel_{communicationChanel.NameOld}_Name", communicationChanel.NameOld, communicationChanel.NameOld);
                await context.CommunicationChanelRepository.EditAsync(communicationChanel);
            }
        }

        var reportDefinitions = await context.ReportDefinitionRepository.GetAllAsync(new DataQuery().AddWith("Name.Entries"));
        foreach (var reportDefinition in reportDefinitions.Data)
        {
            if (reportDefinition.Name == null && reportDefinition.NameOld != null)
            {
                reportDefinition.Name = Translation.Create($"ReportDefinition_{reportDefinition.NameOld}_Name", reportDefinition.NameOld, reportDefinition.NameOld);
                await context.ReportDefinitionRepository.EditAsync(reportDefinition);
            }
        }

        var announcements = await context.AnnouncementRepository.GetAllAsync(new DataQuery().AddWith("Title.Entries").AddWith("Content.Entries"));
        foreach (var announcement in announcements.Data)
        {

            if (announcement.Title == null && announcement.TitleOld != null)
            {
                // Announcement keys use the row's Id instead of the text, so each announcement
                // gets its own key even when titles repeat, e.g. "Announcement_{Id}_Title".
                announcement.Title = Translation.Create($"Announcement_{announcement.Id}_Title", announcement.TitleOld, announcement.TitleOld);
                await context.AnnouncementRepository.EditAsync(announcement);
            }

            if (announcement.Content == null && announcement.ContentOld != null)
            {
                // The content translation's key ends in "_Description", and any lookup of it by
                // key must use that suffix.
                announcement.Content = Translation.Create($"Announcement_{announcement.Id}_Description", announcement.ContentOld, announcement.ContentOld);
                await context.AnnouncementRepository.EditAsync(announcement);
            }
        }


        // Nothing edited above is saved until this single commit.
        await context.CommitAsync();
    }
}
