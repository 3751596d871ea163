/*
 * Adds optional integer Module and BusinessObject values to BaseListQuery; null leaves each unset.
 */
namespace Pelbefen.Web.DTO.Core.EventDefinition.Queries;

public class GetEventDefinitionListQuery : BaseListQuery
{
    public int? Module { get; set; }

    public int? BusinessObject { get; set; }
}
