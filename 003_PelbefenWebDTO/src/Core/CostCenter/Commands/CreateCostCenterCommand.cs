/*
 * Cost center creation request whose only own data is a list of attribute values.
 */
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.CostCenter.Commands;

public class CreateCostCenterCommand : CreateCommand
{
    public List<AttributeValueForManipulationDto> AttributeValues { get; set; }
}
