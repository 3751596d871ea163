/*
 * Builds the shared inline history view model from a document history entry DTO by copying its
 * eight fields one to one.
 */
using Pelbefen.Web.DTO.Core.DocumentHistory;
using Pelbefen.Web.Console.Models.Common;

namespace Pelbefen.Web.Console.Models.Core.DocumentHistory;

public class DocumentHistoryInlineVM : ObjectHistortInlineVM
{
    /// <summary>
    /// Leaves every inherited field at its default.
    /// </summary>
    public DocumentHistoryInlineVM()
    {
        
    }

    public DocumentHistoryInlineVM(DocumentHistoryInlineDto dto)
    {
        Id = dto.Id;
        Type = dto.Type;
        Title = dto.Title;
        Subtitle = dto.Subtitle;
        OldValueText = dto.OldValueText;
        NewValueText = dto.NewValueText;
        Date = dto.Date;
        Author = dto.Author;
    }
}
