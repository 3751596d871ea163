/*
 * Cost-center variant of AttributeValueVM that adds nothing of its own: both constructors defer to
 * the base, and the second builds from an AttributeValueDto.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;


namespace Pelbefen.Web.Console.Models.Core.CostCenter;

public class CostCenterAttributeValueVM : AttributeValueVM
{
	public CostCenterAttributeValueVM()
	{
	}

	public CostCenterAttributeValueVM(AttributeValueDto v) : base(v)
	{

	}
}
