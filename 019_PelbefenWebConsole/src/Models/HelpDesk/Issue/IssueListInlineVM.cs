/*
 * Builds a compact issue view model from an IssueListInlineDto by copying its id, number and
 * status color. Translate then rewrites the number through the TranslationService, so call it only
 * after construction has filled Number.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    public class IssueListInlineVM : ITranslatable
    {
        /// <summary>
        /// IssueId
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Issue number
        /// </summary>
        public string Number { get; set; }

        /// <summary>
        /// Issue status color
        /// </summary>
        public string IssueStatusColor { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dto">The DTO.</param>
        public IssueListInlineVM(IssueListInlineDto dto)
        {
            // A null dto throws NullReferenceException here, before any property is set.
            Id = dto.Id;
            Number = dto.Number;
            IssueStatusColor = dto.IssueStatusColor;
        }

        public async Task Translate(TranslationService translationService)
        {
            // Only Number is translated; Id and IssueStatusColor keep their copied values.
            Number = await translationService.Translate(Number);
        }
    }
}
