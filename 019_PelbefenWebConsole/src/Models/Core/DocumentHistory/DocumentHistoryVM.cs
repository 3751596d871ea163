/*
 * Extends the shared object history view model with the id of the document whose history it holds.
 */
using Pelbefen.Web.Console.Models.Common;

namespace Pelbefen.Web.Console.Models.Core.DocumentHistory;

public class DocumentHistoryVM : ObjectHistoryVM
{
    public Guid DocumentId { get; set; }
}
