/*
 * Empty base class that asset and person protocol DTOs derive from; it declares no members.
 */
namespace Pelbefen.Web.DTO.CMDB.Protocol
{

    public class BaseProtocolObjectDto
    {
        public BaseProtocolObjectDto()
        {
        }
    }
}
