using Pelbefen.Web.Console.Models.Core.Document;

namespace Pelbefen.Web.Console.Controllers
{
    public partial class DocumentsController
    {
        /// <summary>
        /// Read-only label/value tree of the document's attributes for the summary panel.
        /// </summary>
        private async Task<List<DocumentWidgetAttributeValueVM>> PrepareWidgetSummary(Guid elementId)
        {
            var response = await apiContext.Documents.GetDocumentAttributeWidget(elementId);
            return (response.Content?.Attributes ?? [])
                .Select(x => new DocumentWidgetAttributeValueVM(x))
                .ToList();
        }
    }
}
