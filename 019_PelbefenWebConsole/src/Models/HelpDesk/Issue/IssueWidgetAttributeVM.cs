/*
 * Maps an issue attribute widget's dto into view models and can replace each attribute's value in
 * place with its translation from TranslationService, with or without a tenant id.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.HelpDesk.Issue;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    public class IssueWidgetAttributeVM : ITitled, IWidgetIsActive
    {
        public Guid Id { get; set; }
        public bool IsActive { get; set; }
        public List<IssueWidgetAttributeValueVM> Attributes { get; set; } 
        public string? Title { get; set; }

        /// <summary>
        /// Copies the id and active flag and converts each attribute dto; Title is not set here and
        /// stays null until a caller assigns it.
        /// </summary>
        public IssueWidgetAttributeVM(IssueWidgetAttributeDto dto)
        {
            Id = dto.Id;
            IsActive = dto.IsActive;
            Attributes = dto.Attributes.Select(x => new IssueWidgetAttributeValueVM(x)).ToList();
        }

        /// <summary>
        /// Awaits each translation in turn and overwrites Value; only the top-level attributes are
        /// translated, and their SubAttributes keep their text.
        /// </summary>
        public async Task Translate(TranslationService translationService)
        {
            foreach (var attribute in Attributes)
            {
                attribute.Value = await translationService.Translate(attribute.Value);
            }
        }

        public async Task Translate(TranslationService translationService, Guid tenantId)
        {
            foreach (var attribute in Attributes)
            {
                attribute.Value = await translationService.Translate(attribute.Value, tenantId);
            }
        }
    }

}
