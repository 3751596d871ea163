/*
 * Holds one recorded HTTP request of an issue: the request and response text, when it ran, and
 * which rule definition caused it. It is used as the row type of the history grid.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.IssueHttpRequestHistory;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueHttpRequestHistory
{
    public class IssueHttpRequestHistoryVM
    {
        /// <summary>
        /// The empty constructor leaves both Guids empty and the strings null.
        /// </summary>
        public IssueHttpRequestHistoryVM()
        {
        }

        /// <summary>
        /// Copies every field from the inline DTO one to one, so the row mirrors the DTO exactly.
        /// </summary>
        public IssueHttpRequestHistoryVM(IssueHttpRequestHistoryInlineDto dto)
        {
            Id = dto.Id;
            IssueId = dto.IssueId;
            Request = dto.Request;
            Response = dto.Response;
            ExecutedDate = dto.ExecutedDate;
            RuleDefinitionId = dto.RuleDefinitionId;
            RuleDefinitionName = dto.RuleDefinitionName;
        }

        public Guid Id { get; set; }
        public Guid IssueId { get; set; }
        [Display(Name = "Request")]
        public string? Request { get; set; }
        [Display(Name = "Response")]
        public string? Response { get; set; }
        [Display(Name = "Executed date")]
        public DateTime ExecutedDate { get; set; }
        [Display(Name = "Rule definition")]
        public string? RuleDefinitionName { get; set; }
        public Guid? RuleDefinitionId { get; set; }
    }
}
