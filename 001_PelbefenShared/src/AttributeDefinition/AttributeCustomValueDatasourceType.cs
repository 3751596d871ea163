namespace Pelbefen.Shared.AttributeDefinition;

/// <summary>
/// Source of the values offered by an attribute with a custom value data source (attribute
/// definition CustomValueDatasourceType): the issue department attribute lists the departments
/// held by organization persons.
/// </summary>
public enum AttributeCustomValueDatasourceType
{
    Departments = 0,
}
