/*
 * Converts attribute definition and form attribute DTOs into view models with AutoMapper. It then
 * sets a few fields from the DTO explicitly and hands each view model the localizer and, for
 * definitions, its dictionary.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Core.FormAttribute;

namespace Pelbefen.Web.Console.Models.Helpers
{
    public class AttributeDefinitionsVMBuilder
    {
        private IStringLocalizer _localizer;
        /// <summary>
        /// Given at construction and searched for each attribute's DictionaryDefinitionId.
        /// </summary>
        private List<DictionaryDefinitionVM> _avalaibleDictionaries;
        public AttributeDefinitionsVMBuilder(IStringLocalizer localizer, List<DictionaryDefinitionVM> avalaibleDictionaries)
        {
            _localizer = localizer;
            _avalaibleDictionaries = avalaibleDictionaries;

        }

        public List<AttributeDefinitionVM> Build(List<AttributeDefinitionDto> attributeList, IMapper mapper)
        {
            var list = new List<AttributeDefinitionVM>();
            foreach (AttributeDefinitionDto attribute in attributeList)
            {
                // One new view model per DTO; the assignments after it overwrite whatever the
                // mapper set for those members.
                AttributeDefinitionVM attributeVM = mapper.Map<AttributeDefinitionVM>(attribute);
                attributeVM.LabelId = attribute.LabelId;
                attributeVM.LabelTranslated = attribute.LabelTranslated;
                // First dictionary with a matching Id, or null when none matches.
                attributeVM.DictionaryDefinition = _avalaibleDictionaries.FirstOrDefault(c => c.Id == attribute.DictionaryDefinitionId);
                attributeVM.Localizer = _localizer;
                list.Add(attributeVM);
            }

            return list;
        }

        /// <summary>
        /// Output keeps the order of the input list, with one view model per DTO.
        /// </summary>
        public List<FormAttributeVM> _Build(List<FormAttributeDto> attributeList, IMapper mapper)
        {
            var list = new List<FormAttributeVM>();
            foreach(FormAttributeDto attribute in attributeList)
            {
                FormAttributeVM formAttribute = mapper.Map<FormAttributeVM>(attribute);
                // Assumes the mapping produced a non-null Attribute; otherwise this line throws a
                // NullReferenceException.
                formAttribute.Attribute.Localizer = _localizer;
                formAttribute.Label = attribute.Label;
                formAttribute.FormAttributeTabId = attribute.FormAttributeTabId;
                list.Add(formAttribute);
            }

            return list;
        }
    }
}
