/*
 * Builds the modal form for a configuration item, with one FormAttributeValueVM per form
 * attribute, in the order of the given list. The first constructor makes a blank form from the
 * mapped attributes alone. The second also fills each value from a ConfigurationItemToEditDto
 * through ToFormAttributeValue and copies layout placement. Both then link a dictionary
 * definition, add an image upload for the asset-image attribute and call the base
 * ApplyControlOptions, in that order, before appending the value to Attributes.
 */
using AutoMapper;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.Core.FormAttribute;

namespace Pelbefen.Web.Console.Models.CMDB.ConfigurationItem;

public class ConfigurationItemFormVM : ModalAttributeContentVM, IAttributeTabsForm
{
    public Guid? ConfigurationItemId { get; set; }
    public Guid? CITypeId { get; set; }
    public int? AttributeAlignmentType { get; set; }
    public List<FormAttributeTabVM> Tabs { get; set; }
    public int SelectedTabNum { get; set; }
    public ConfigurationItemFormVM()
        : base("ConfigurationItems/EditableConfigurationItemView")
    { }
    /// <summary>
    /// Blank-form constructor: ConfigurationItemId and CITypeId stay null, and no layout fields are
    /// copied.
    /// </summary>
    public ConfigurationItemFormVM(List<FormAttributeDto> attributeList, List<DictionaryDefinitionVM> dictionaries, IMapper mapper,Guid tenantId)
        : base("ConfigurationItems/EditableConfigurationItemView")
    {

        Attributes = [];

        foreach (var attribute in attributeList)
        {
            var formAttributeValue = mapper.Map<FormAttributeValueVM>(attribute);
            // Set before Add, so the index equals the item's position: the first attribute gets 0
            // and the second gets 1.
            formAttributeValue.AttributeIndex = Attributes.Count;

            // A null dictionaries list skips the lookup; an unmatched id leaves
            // DictionaryDefinition null.
            if (dictionaries != null)
            {
                formAttributeValue.Attribute.DictionaryDefinition = dictionaries.FirstOrDefault(c => c.Id == attribute.Attribute.DictionaryDefinitionId);
            }

            // Only the asset-image system attribute gets an upload control, built with "Assets",
            // the tenant id and ImageContainerSize.Large.
            if(formAttributeValue.Attribute?.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.AssetImage)
            {
                formAttributeValue.ImageUpload = new ImageUploadVM("Assets", tenantId, ImageContainerSize.Large);
            }

            ApplyControlOptions(attribute, formAttributeValue);

            Attributes.Add(formAttributeValue);
        }
    }

    /// <summary>
    /// Edit constructor: takes the ids from the CI and places each attribute by the tab, section
    /// and order index of its form attribute.
    /// </summary>
    public ConfigurationItemFormVM(List<FormAttributeDto> attributeList, ConfigurationItemToEditDto ci, List<DictionaryDefinitionVM> dictionaries, IMapper mapper, Guid tenantId)
        : base("ConfigurationItems/EditableConfigurationItemView")
    {
        ConfigurationItemId = ci.Id;
        CITypeId = ci.CITypeId;

        Attributes = [];

        foreach (var attribute in attributeList)
        {
            var formAttributeValue = ToFormAttributeValue(attribute, ci, mapper);
            formAttributeValue.AttributeIndex = Attributes.Count;
            formAttributeValue.LayoutOrderIndex = attribute.LayoutOrderIndex;
            formAttributeValue.FormAttributeTabId = attribute.FormAttributeTabId;
            formAttributeValue.LayoutSectionNumber = attribute.LayoutSectionNumber;

            if (dictionaries != null)
            {
                // Matches on the mapped attribute's DictionaryDefinitionId, unlike the blank-form
                // constructor, which reads it from the DTO.
                formAttributeValue.Attribute.DictionaryDefinition = dictionaries.FirstOrDefault(c => c.Id == formAttributeValue.Attribute.DictionaryDefinitionId);
            }

            if (formAttributeValue.Attribute?.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.AssetImage)
            {
                formAttributeValue.ImageUpload = new ImageUploadVM("Assets", tenantId, ImageContainerSize.Large);
            }

            ApplyControlOptions(attribute, formAttributeValue);

            Attributes.Add(formAttributeValue);
        }
    }

    /// <summary>
    /// Maps the form attribute, then fills in its value. Known CI system codes read dedicated
    /// fields of ci, and every other attribute reads its entry in ci.AttributeValues.
    /// </summary>
    private FormAttributeValueVM ToFormAttributeValue(FormAttributeDto a, ConfigurationItemToEditDto ci, IMapper mapper)
    {
        FormAttributeValueVM v = mapper.Map<FormAttributeValueVM>(a);

        if (a.Attribute.SystemAttributeCode == SystemAttributeCode.CIName)
            v.StringValue = ci.Name;
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.CIDescription)
            v.StringValue = ci.Description;
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.CIDisabled)
        {
            v.BitValue = ci.Disabled;
            // Mirrors the flag as text; a null flag leaves StringValue null.
            v.StringValue = v.BitValue?.ToString();
        }
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.CIAsset)
        {
            v.IdValue = ci.AssetId;
            v.StringValue = ci.AssetDisplayValue;
        }
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.CIPerson)
        {
            v.IdValue = ci.PersonId;
            v.StringValue = ci.PersonFullName;
        }
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.CIDocument)
        {
            v.IdValue = ci.DocumentId;
            v.StringValue = ci.DocumentDisplayName;
        }
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.CIOrganization)
        {
            v.IdValue = ci.OrganizationId;
            v.StringValue = ci.OrganizationName;
        }
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.CIOrganizationalStructure
            || a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetOrganizationalStructure)
        {
            v.IdValue = ci.OrganizationalStructureId;
            v.StringValue = ci.OrganizationalStructureFullPathName;
        }
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.CILocationStructure
            || a.Attribute.SystemAttributeCode == SystemAttributeCode.AssetLocationStructure)
        {
            v.IdValue = ci.LocationStructureId;
            v.StringValue = ci.LocationStructureFullPathName;
        }
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.CIUserGroup)
        {
            v.IdValue = ci.UserGroupId;
            v.StringValue = ci.UserGroupDisplayName;
        }
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.CIDeploymentDate)
        {
            v.DateTimeValue = ci.DeploymentDate;
            // The text form is yyyy-MM-dd, or null when no date is set.
            v.StringValue = ci.DeploymentDate?.ToString("yyyy-MM-dd");
        }
        else
        {
            // The first value whose AttributeId matches wins; when none matches, av is null and
            // every typed value below becomes null.
            var av = ci.AttributeValues.FirstOrDefault(c => c.AttributeId == a.Attribute.Id);
            v.DateTimeValue = av?.DateTimeValue;
            v.BitValue = av?.BitValue;
            v.DictionaryValueId = av?.DictionaryValueId;
            v.DictionaryValueIds = av?.DictionaryValueIds;
            v.NumericValue = (float?)av?.NumericValue;
            v.StringValue = av?.StringValue;
            v.StringValueList = av?.StringValueList;
            v.DecimalValue = av?.DecimalValue;

            // StringValue is overwritten in turn by the date, numeric, decimal and bit checks, so
            // when several are set the last one wins: bit over decimal over numeric over date.
            if (av?.DateTimeValue.HasValue ?? false)
            {
                // Date controls show yyyy-MM-dd, Time controls show HH:mm, and any other control
                // shows yyyy-MM-dd HH:mm.
                if (av.Attribute.ControlType == AttributeControlType.Date)
                {
                    v.StringValue = av.DateTimeValue.Value.ToString("yyyy-MM-dd");
                }
                else if (av.Attribute.ControlType == AttributeControlType.Time)
                {
                    v.StringValue = av.DateTimeValue.Value.ToString("HH:mm");
                }
                else
                {
                    v.StringValue = av.DateTimeValue.Value.ToString("yyyy-MM-dd HH:mm");
                }

            }

            if (av?.NumericValue.HasValue ?? false)
            {
                v.StringValue = av.NumericValue.ToString();
            }

            if (av?.DecimalValue.HasValue ?? false)
            {
                // Appends a space and the attribute's currency when one is set: 12.5 with currency
                // EUR gives "12.5 EUR", and with no currency just "12.5". Number formatting
                // follows the current culture.
                v.StringValue = av.DecimalValue.ToString() + (!String.IsNullOrEmpty(av.Attribute.Currency) ? $" {av.Attribute.Currency}" : "");
            }

            if (av?.BitValue.HasValue ?? false)
            {
                v.StringValue = av.BitValue.ToString();
            }
        }

        return v;
    }
}
