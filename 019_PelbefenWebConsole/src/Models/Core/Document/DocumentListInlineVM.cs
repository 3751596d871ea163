/*
 * Copies a document's id, number, type name and name from its DTO and derives one display label
 * from them.
 */
using Pelbefen.Web.DTO.Core.Document;

namespace Pelbefen.Web.Console.Models.Core.Document
{
    public class DocumentListInlineVM
    {
        public Guid? Id { get; set; }
        public string Number { get; set; }
        public string DocumentTypeName { get; set; }
        public string Name { get; set; }

        public DocumentListInlineVM(DocumentListInlineDto dto)
        {
            Id = dto.Id;
            Number = dto.Number;
            DocumentTypeName = dto.DocumentTypeName;
            Name = dto.Name;
        }

        /// <summary>
        /// Returns Number when it is non-empty, otherwise Name, and an empty string rather than
        /// null when both are null or empty.
        /// </summary>
        public string NumberOrName
        {
            get
            {
                if (!string.IsNullOrEmpty(Number)) return Number;
                if (!string.IsNullOrEmpty(Name)) return Name;
                return "";
            }
        }
    }
}
