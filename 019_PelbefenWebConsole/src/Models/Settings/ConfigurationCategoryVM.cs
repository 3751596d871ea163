using Pelbefen.Shared;
using Pelbefen.Web.DTO.Settings.ConfigurationTemplates;

namespace Pelbefen.Web.Console.Models.Settings;

/// <summary>
/// Represents a category within a configuration template for the UI,
/// encapsulating a hierarchical structure of child categories and configuration attributes
/// according to a ConfigurationTemplateDto, used as a data class for transferring
/// configuration category details, supporting nested categorization and detailed attribute definitions.
/// Attributes and child categories can be translated to a selected language -> on customers instance.
/// ConfigurationCategoryTemplateDto represents a category within a configuration template,
/// which can have child categories and a list of configuration attributes,
/// including metadata, timing properties, and default values,
/// providing a structure for grouping and defining configuration options.
/// Attributes and child categories can be translated to a selected language -> on developer instance.
/// </summary>
public class ConfigurationCategoryVM
{
    public ConfigurationCategoryVM()
    {
    }
    /// <summary>
    /// Converts the whole template subtree recursively, so every nested child category also gets
    /// its attributes built.
    /// </summary>
    public ConfigurationCategoryVM(ConfigurationCategoryTemplateDto category)
    {
        this.Name = category.NameTranslated;
        this.Tag = category.Tag;
        this.Children = category.Children.ConvertAll(
            new Converter<ConfigurationCategoryTemplateDto, ConfigurationCategoryVM>(x => new ConfigurationCategoryVM(x)));
        this.Attributes = category.Attributes.ConvertAll(
            new Converter<ConfigurationAttributeTemplateDto, ConfigurationAttributeVM>(x => new ConfigurationAttributeVM(x)));
    }

    public string Name { get; set; }

    public ConfigurationCategoryTemplateTag? Tag { get; set; }

    public List<ConfigurationCategoryVM> Children { get; set; } = new List<ConfigurationCategoryVM>();

    public List<ConfigurationAttributeVM> Attributes { get; set; } = new List<ConfigurationAttributeVM>();

    /// <summary>
    /// Yields child attributes depth-first before this category's own. The callback receives each
    /// child category, then that child's attributes, all with the child's index, then each own
    /// attribute with its own index. The nested call gets no callback, so deeper levels do not
    /// report.
    /// </summary>
    public IEnumerable<ConfigurationAttributeVM> GetAttributesRecursive(Action<object, int>? callback = default)
    {
        if (this.Children != null)
        {
            foreach ((ConfigurationCategoryVM child, int index) in Children.Select((item, i) => (item, i)))
            {
                callback?.Invoke(child, index);
                foreach (ConfigurationAttributeVM item in child.GetAttributesRecursive())
                {
                    callback?.Invoke(item, index);
                    yield return item;
                }
            }
        }
        if (this.Attributes != null)
        {
            foreach ((ConfigurationAttributeVM attribute, int index) in Attributes.Select((item, i) => (item, i)))
            {
                callback?.Invoke(attribute, index);
                yield return attribute;
            }
        }
    }

    /// <summary>
    /// Returns the path from this category to the matching attribute as a binding field name, or
    /// (false, null) when none matches. Children are searched before own attributes, and the first
    /// match wins.
    /// </summary>
    public (bool, string? path) SearchAttributesRecursive(string key)
    {
        if (this.Children != null)
        {
            foreach ((ConfigurationCategoryVM child, var index) in Children.Select((item, i) => (item, i)))
            {
                (bool found, string? path) = child.SearchAttributesRecursive(key);
                // Prefixes each level's child index, so a match two levels down gives
                // ".Children[0].Children[2].Attributes[1]".
                if (found) return (true, $".Children[{index}]{path}");
            }
        }
        if (this.Attributes != null)
        {
            foreach ((ConfigurationAttributeVM attribute, var index) in Attributes.Select((item, i) => (item, i)))
            {
                if (attribute.Key == key)
                {
                    return (true, $".Attributes[{index}]");
                }
            }
        }
        return (false, null);
    }

    /// <summary>
    /// Unlike the other walks, this one has no null check, so it throws if Children or Attributes
    /// is null.
    /// </summary>
    public IEnumerable<string> GetKeys()
    {
        foreach (var child in this.Children)
        {
            foreach (string navigationSection in child.GetKeys())
            {
                yield return navigationSection;
            }
        }
        foreach (ConfigurationAttributeVM attribute in this.Attributes)
        {
            yield return attribute.Key;
        }
    }
}
