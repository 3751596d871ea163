/*
 * Pairs a document attribute's label with its value as text.
 */
namespace Pelbefen.Web.Console.Models.Core.Document
{
    public class DocumentAttributeVM
    {
        public string? Label { get; set; }
        public string? StringValue { get; set; }
    }
}
