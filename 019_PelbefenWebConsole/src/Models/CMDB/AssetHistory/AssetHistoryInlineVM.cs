/*
 * Builds an inline history row from an AssetHistoryInlineDto by copying its fields one to one,
 * except for the date.
 */
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.DTO.CMDB.AssetHistory;

namespace Pelbefen.Web.Console.Models.CMDB.AssetHistory;

public class AssetHistoryInlineVM : ObjectHistortInlineVM
{
    public AssetHistoryInlineVM()
    {

    }

    public AssetHistoryInlineVM(AssetHistoryInlineDto dto)
    {
        Id = dto.Id;
        Type = dto.Type;
        Title = dto.Title;
        Subtitle = dto.Subtitle;
        OldValueText = dto.OldValueText;
        NewValueText = dto.NewValueText;
        // A null date stays null; otherwise ToLocalTime treats Unspecified kind as UTC, so 10:00
        // UTC shows as 12:00 in a UTC+2 zone.
        Date = dto.Date?.ToLocalTime();
        Author = dto.Author;
    }
}
