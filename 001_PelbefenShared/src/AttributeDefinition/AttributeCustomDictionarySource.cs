namespace Pelbefen.Shared.AttributeDefinition;

/// <summary>
/// System dictionary source of an issue attribute (attribute definition
/// CustomValueDatasourceType); 0 is the issue's department, as in Web.Console's attribute form.
/// </summary>
public enum AttributeCustomDictionarySource
{
    IssueValue = 0,
}
