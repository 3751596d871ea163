/*
 * Logs one HTTP call made for an issue: request and response as strings, the integer status code,
 * the time it ran and an optional rule definition id.
 */
using System;

#nullable disable
namespace Pelbefen.DataAccess.Entities.Models
{
    public partial class IssueHttpRequestHistoryEF : HorizonEntityBase
    {
        public Guid IssueId { get; set; }
        public string Request { get; set; }
        public string Response { get; set; }
        public int StatusCode { get; set; }
        public DateTime ExecutedDate { get; set; }
        public Guid? RuleDefinitionId { get; set; }
        public IssueEF Issue { get; set; }
    }
}
