/*
 * Holds the id and name of an element related to a document, filled from its DTO, or left at
 * Guid.Empty and null by the parameterless constructor.
 */
using Pelbefen.Web.DTO.Core.Document;

namespace Pelbefen.Web.Console.Models.Core.Document
{
    public class DocumentRelatedElementGridInlineVM
    {
        public DocumentRelatedElementGridInlineVM() { }
        public DocumentRelatedElementGridInlineVM(DocumentRelatedElementGridInlineDto dto)
        {
            this.Id = dto.Id;
            this.Name = dto.Name;
        }

        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
