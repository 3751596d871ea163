/*
 * Anonymous issue form model carrying a tenant id. Attributes, dictionaries and mapper are
 * forwarded to the attribute modal base.
 */
using AutoMapper;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.DTO.Core.FormAttribute;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    public class AnonymousIssueFormVM : ModalAttributeContentVM
    {
        public Guid TenantId { get; set; }

        public AnonymousIssueFormVM() : base("") { }

        public AnonymousIssueFormVM(List<FormAttributeDto> fromAttributes, List<DictionaryDefinitionVM> dictionaries, IMapper mapper) : base(fromAttributes, dictionaries, mapper, "") { }
    }
}
