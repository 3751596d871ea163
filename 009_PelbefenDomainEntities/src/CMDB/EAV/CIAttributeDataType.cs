/*
 * Lists the value kinds a configuration item attribute can hold.
 */
namespace Pelbefen.Domain.Entities.CMDB.EAV;

public enum CIAttributeDataType
{
	Bit,
	DateTime,
	Numeric,
	String
}
