/*
 * Holds the form attributes of a resume-issue modal, each wrapped in a FormAttributeValueVM that
 * carries its list position and dictionary definition. The mapping constructor builds the list
 * once. UpdateAttributes later merges a new attribute list into it by attribute id and keeps the
 * entries already present. ApplyAttributeErrors adds required-field errors keyed by list position,
 * and Translate localizes each entry and its attribute.
 */
using AutoMapper;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.AspNetCore.Mvc.Rendering;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.FormAttribute;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue;

public class ResumeIssueFormVM : ModalContentVM
{
    public Guid? IssueId { get; set; }

    /// <summary>
    /// Null after the parameterless constructor until UpdateAttributes fills it;
    /// ApplyAttributeErrors needs it set.
    /// </summary>
    public List<FormAttributeValueVM> Attributes { get; set; }

    public ResumeIssueFormVM() : base("Issues/ResumeIssueView")
    {
    }
    
    public ResumeIssueFormVM(List<FormAttributeDto> attributeList, List<DictionaryDefinitionVM>? dictionaries, IMapper mapper) : base("Issues/ResumeIssueView")
    {
        Attributes = new();
        foreach (var attribute in attributeList)
        {
            var v = mapper.Map<FormAttributeValueVM>(attribute);
            // AttributeIndex equals the entry's position in Attributes when it is added.
            v.AttributeIndex = Attributes.Count;

            if (dictionaries != null)
            {
                // An entry keeps a null dictionary definition when no list is given or no id
                // matches.
                v.Attribute.DictionaryDefinition = dictionaries.FirstOrDefault(c => c.Id == attribute.Attribute.DictionaryDefinitionId);
            }

            Attributes.Add(v);
        }
    }

    public void UpdateAttributes(List<FormAttributeDto> attributeList, List<DictionaryDefinitionVM>? dictionaries, IMapper mapper)
    {
        // Get all newly added attributes 
        Attributes ??= new();
        var attributesToAddOptions = attributeList.Where(a => !Attributes.Any(ea => a.Attribute.Id == ea.Attribute.Id)).ToList();

        // Get all attributes that are no longer in use
        var attributesToRemoveIds = (from a in Attributes where !attributeList.Any(ea => ea.Attribute.Id == a.Attribute.Id) select a.Attribute.Id).ToList();

        // Add the newly added attributes
        foreach (var attribute in attributesToAddOptions)
        {
            var v = mapper.Map<FormAttributeValueVM>(attribute);
            // Indexes for new attributes continue from the current count; they are renumbered
            // after the removals below.
            v.AttributeIndex = Attributes.Count;
            // Only new entries take layout values from the incoming list; entries already present
            // keep their own.
            v.LayoutOrderIndex = attribute.LayoutOrderIndex;
            v.LayoutSectionNumber = attribute.LayoutSectionNumber;
            v.FormAttributeTabId = attribute.FormAttributeTabId;

            if (dictionaries != null)
            {
                v.Attribute.DictionaryDefinition = dictionaries.FirstOrDefault(c => c.Id == attribute.Attribute.DictionaryDefinitionId);
            }

            Attributes.Add(v);
        }

        // Remove attributes that are no longer in use
        if (attributesToRemoveIds.Any())
        {
            // Removal runs after the additions and then renumbers every entry. With A, B, C
            // present and A, C, D incoming, D is added at index 3, B is removed, and A, C, D
            // become 0, 1, 2.
            Attributes.RemoveAll(a => attributesToRemoveIds.Contains(a.Attribute.Id));
            for (var i = 0; i < Attributes.Count; i++)
                Attributes[i].AttributeIndex = i;
        }

        foreach (var attr in Attributes) 
        {
            // Every entry's dictionary definition is looked up again, and it becomes null when
            // dictionaries is null.
            attr.Attribute.DictionaryDefinition = dictionaries?.FirstOrDefault(d => d.Id == attr.Attribute.DictionaryDefinitionId);
        }

    }

    public void ApplyAttributeErrors(ModelStateDictionary modelState, IHtmlLocalizer<SharedResource> sharedLocalizer)
    {
        foreach (var attribute in Attributes.Where(x => x.Required))
        {
            if (attribute.IsValueEmpty())
            {
                // The key takes the form Attributes[i].<value field name>, where i is the entry's
                // current position in the list.
                var mapIndex = $"{nameof(Attributes)}[{Attributes.IndexOf(attribute)}]";
                var target = $"{mapIndex}.{attribute.GetValueFieldName()}";
                modelState.AddModelError(target,
                    string.Format(sharedLocalizer["The field {0} is required!"]
                        .Value, attribute.Attribute.LabelTranslated));
            }
        }
    }

    public async Task Translate(TranslationService translationService)
    {
        if (Attributes == null)
        {
            return;
        }

        foreach (var attr in Attributes)
        {
            await attr.Translate(translationService);
            await attr.Attribute?.Translate(translationService);
        }
    }
}
