/*
 * Builds the editable settings form from a configuration template and, optionally, the group being
 * edited, and maps it back to key/value pairs for saving. Categories are converted from the
 * template's category tree. Attributes flattens that tree, taking each category's children before
 * its own attributes, and KeyValues projects the flattened attributes for submission.
 * ApplyErrorsToModelState attaches error messages from an API response to the form field path of
 * the attribute with the matching key.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Settings.ConfigurationGroups;
using Pelbefen.Web.DTO.Settings.ConfigurationTemplates;

namespace Pelbefen.Web.Console.Models.Settings;

/// <summary>
/// Represents the structure of a configuration form based on the
/// configuration template and configuration group
/// defined and customized for the actual customer.
/// </summary>
public class ConfigurationFormVM
{
    public ConfigurationFormVM()
    {
    }

    public ConfigurationFormVM(ConfigurationTemplateDto template)
    {
        this.Id = template.Id;
        this.Categories = template.Categories.ConvertAll<ConfigurationCategoryVM>(x => new ConfigurationCategoryVM(x));
    }

    public ConfigurationFormVM(ConfigurationTemplateDto template, ConfigurationGroupDto configurationGroup)
        : this(template)
    {
        // A group without a parent leaves SelectedConfigurationGroupId null, and the loop below
        // marks every attribute as not overridable for it.
        if (configurationGroup.ParentId.HasValue)
            this.SelectedConfigurationGroupId = configurationGroup.Id;

        this.SelectedConfigurationGroupName = configurationGroup.Name;

        foreach (ConfigurationAttributeVM attribute in this.Attributes)
        {
            if (configurationGroup?.ParentId.HasValue != true)
            {
                attribute.CanOverride = false;
            }
        }
    }

    public Guid Id { get; set; }

    public Guid? SelectedConfigurationGroupId { get; set; }

    public string? SelectedConfigurationGroupName { get; set; }

    /// <summary>
    /// Recomputed on every access from the current attributes; a non-empty ListValue replaces Value
    /// with its items joined by ';', so ["a","b"] gives "a;b".
    /// </summary>
    public List<ConfigurationKeyValueVM> KeyValues 
        => this.Attributes.Select(x =>
        {
            var keyValue = new ConfigurationKeyValueVM()
            {
                Key = x.Key,
                Value = x.Value,
                ConfigurationGroupId = x.ConfigurationGroupId,
                Override = x.Override,
                AgentId = x.SourceAgentId,
                UserId = x.SourceUserId,
                OrganizationStructureId = x.SourceOrganizationStructureId
            };
            if (x.ListValue?.Any() == true)
            {
                keyValue.Value = string.Join(';', x.ListValue);
            }
            return keyValue;
        }).ToList();

    public List<ConfigurationCategoryVM> Categories { get; set; } = new List<ConfigurationCategoryVM>();

    public IEnumerable<ConfigurationAttributeVM> Attributes
    {
        get
        {
            foreach (ConfigurationCategoryVM category in this.Categories)
            {
                foreach (ConfigurationAttributeVM attribute in category.GetAttributesRecursive())
                {
                    yield return attribute;
                }
            }
        }
    }

    public void ApplyErrorsToModelState(ModelStateDictionary modelState, ApiResponse apiResponse)
    {
        if (!apiResponse.IsSuccess)
        {
            var errors = apiResponse.Metadata.Messages.Where(x => x.MessageLevel == ResultMessageLevel.Error);
            foreach (var err in errors)
            {
                string? key = GetHtmlFieldName(err.Field);
                if (key == null) continue;
                // The attribute's display name fills placeholder {0} of the message; errors whose
                // Field matches no attribute key were already skipped because no field path was
                // found.
                string? attributeName = this.Attributes.FirstOrDefault(x => x.Key == err.Field)?.Name;
                modelState.AddModelError(key, String.Format(err.Message, attributeName));
            }
        }
    }

    private string? GetHtmlFieldName(string key)
    {
        foreach ((ConfigurationCategoryVM configurationCategoryVM, var index) in Categories.Select((item, i) => (item, i)))
        {
            (bool found, string? path) = configurationCategoryVM.SearchAttributesRecursive(key);
            // Prefixes the category index to the nested path, e.g.
            // "Categories[1].Children[0].Attributes[2]", matching the names model binding uses for
            // the form inputs.
            if (found) return $"Categories[{index}]{path}";
        }
        return null;
    }
}
