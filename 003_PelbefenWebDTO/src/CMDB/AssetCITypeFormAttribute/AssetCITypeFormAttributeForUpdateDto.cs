/*
 * Update input identical to the manipulation DTO; it adds no members.
 */
namespace Pelbefen.Web.DTO.CMDB.AssetCITypeFormAttribute
{
    public class AssetCITypeFormAttributeForUpdateDto: AssetCITypeFormAttributeForManipulationDto
    {
    }
}
