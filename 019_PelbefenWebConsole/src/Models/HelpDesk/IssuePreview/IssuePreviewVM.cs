/*
 * One grid row recording which person last previewed an issue and when.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.DTO.HelpDesk.IssuePreview;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssuePreview
{
    public class IssuePreviewVM
    {
        public IssuePreviewVM()
        {

        }

        public IssuePreviewVM(IssuePreviewDto dto)
        {
            Id = dto.Id;
            IssueId = dto.IssueId;
            // Flattens the DTO's person into a grid-friendly inline object and maps
            // PhotoFileResourceId to PhotoId. A null dto.Person throws here.
            Person = new PersonInlineGridVM() { Id = dto.Person.Id, FullName = dto.Person.FullName, PhotoId = dto.Person.PhotoFileResourceId };
            LastPreview = dto.LastPreview;
        }

        public Guid Id { get; set; }
        public Guid IssueId { get; set; }
        public PersonInlineGridVM Person { get; set; }

        [Display(Name = "Last preview")]
        public DateTime LastPreview { get; set; }
    }
}
