namespace Pelbefen.Shared.AttributeDefinition;

/// <summary>
/// System data source of an issue attribute (attribute definition CustomDatasourceType); the
/// numbers are the values of Web.Console's attribute form drop-down.
/// </summary>
public enum AttributeCustomDatasourceType
{
    Assets = 0,
    ConfigurationItems = 1,
    Persons = 2,
    LocationStructure = 3,
    OrganizationalStructure = 4,
}
