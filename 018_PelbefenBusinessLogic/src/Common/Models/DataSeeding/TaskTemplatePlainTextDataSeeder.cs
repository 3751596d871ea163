/*
 * Fills the plain-text fields of every issue checklist item template from its HTML Title and
 * Description using HtmlHelper.ConvertToPlainText. Each template is edited in the loop, and a
 * single commit at the end saves all of the edits together.
 */
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    using System.Threading.Tasks;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.DataAccess.Entities.Models;
    using Pelbefen.Domain.Entities.IssueChecklistItems;
    using Pelbefen.Utilities.Others;

    public class TaskTemplatePlainTextDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Get all task templates
            var templates = (await context.IssueChecklistItemTemplateRepository.GetAllAsync()).Data;

            foreach (IssueChecklistItemTemplate template in templates)
            {
                // Convert HTML fields to plain text format
                if (!string.IsNullOrEmpty(template.Title))
                    template.TitlePlainText = HtmlHelper.ConvertToPlainText(template.Title);
                // A null or empty field is skipped and its plain-text value keeps whatever it
                // held. The template is still passed to EditAsync either way.
                if (!string.IsNullOrEmpty(template.Description))
                    template.DescriptionPlainText = HtmlHelper.ConvertToPlainText(template.Description);

                await context.IssueChecklistItemTemplateRepository.EditAsync(template);
            }

            await context.CommitAsync();
        }
    }

}
