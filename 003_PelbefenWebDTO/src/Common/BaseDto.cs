/*
 * Empty abstract base that DTOs such as DralaDexDto and AttributeValueHintsDto derive from.
 */
namespace Pelbefen.Web.DTO.Common
{
	public abstract class BaseDto
	{
	}
}
