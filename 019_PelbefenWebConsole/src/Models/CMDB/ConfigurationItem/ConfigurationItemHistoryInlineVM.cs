/*
 * Turns a history DTO into the inline history model.
 */
using Pelbefen.Web.DTO.CMDB.ConfigurationItemHistory;
using Pelbefen.Web.Console.Models.Common;

namespace Pelbefen.Web.Console.Models.CMDB.ConfigurationItem
{
    public class ConfigurationItemHistoryInlineVM : ObjectHistortInlineVM
    {
        public ConfigurationItemHistoryInlineVM()
        {
        }

        public ConfigurationItemHistoryInlineVM(ConfigurationItemHistoryInlineDto dto)
        {
            this.Id = dto.Id;
            this.Type = dto.Type;
            this.Title = dto.Title;
            this.Subtitle = dto.Subtitle;
            this.OldValueText = dto.OldValueText;
            this.NewValueText = dto.NewValueText;
            // The date is converted with ToLocalTime, using the server's time zone; a null date
            // stays null.
            this.Date = dto.Date?.ToLocalTime();
            this.Author = dto.Author;
        }
    }
}
