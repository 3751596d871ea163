/*
 * Carries a single nullable string value for a document attribute.
 */
namespace Pelbefen.Web.Console.Models.Core.Document
{
    public class DocumentAttributeGridInlineValueVM
    {
        public string? Value { get; set; }
    }
}
