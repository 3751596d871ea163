using System;
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.HelpDesk
{
    /// <summary>
    /// Represents a historical entry of an HTTP request executed for a given issue.
    /// </summary>
    public class IssueHttpRequestHistory : BaseModel
    {
        /// <summary>
        /// Parameterless constructor leaves Id unassigned.
        /// </summary>
        public IssueHttpRequestHistory()
        {
            
        }
        /// <summary>
        /// A new Id is generated for each entry; the request text is expected to be already masked.
        /// </summary>
        public IssueHttpRequestHistory(Guid issueId, string request, string response, DateTime? executedDate, Guid? ruleDefinitionId, int statusCode)
        {
            Id = Guid.NewGuid();
            IssueId = issueId;
            Request = request;
            Response = response;
            ExecutedDate = executedDate;
            RuleDefinitionId = ruleDefinitionId;
            StatusCode = statusCode;
        }
        /// <summary>Issue that triggered the HTTP request.</summary>
        public Guid IssueId { get; set; }

        /// <summary>Serialized HTTP request payload.</summary>
        public string Request { get; set; }

        /// <summary>Serialized HTTP response payload.</summary>
        public string Response { get; set; }

        public int StatusCode { get; set; }

        /// <summary>When the HTTP request was executed.</summary>
        public DateTime? ExecutedDate { get; set; }

        /// <summary>Identifier of the HTTP rule that triggered this request (for audit trail).</summary>
        public Guid? RuleDefinitionId { get; set; }

    }

}
