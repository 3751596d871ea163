/*
 * Empty history DTO whose explicit constructor does nothing beyond BaseDto construction.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItemHistory
{
    public class ConfigurationItemHistoryDto : BaseDto
    {
        public ConfigurationItemHistoryDto()
        {
        }
    }
}
