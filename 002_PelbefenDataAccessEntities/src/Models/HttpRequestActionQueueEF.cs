/*
 * Records one queued HTTP request, optionally tied to an issue, rule definition, node and parent.
 * It holds the target URL, method, body, headers and authorization settings, plus the status,
 * timing, result and error after it runs. The retry fields hold the limits and the running count,
 * and NextExecutionDate holds a nullable time for the next attempt.
 */
using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Entities.Models
{
    using System;
    
    public partial class HttpRequestActionQueueEF : HorizonEntityBase
    {
        public Nullable<System.Guid> IssueId { get; set; }
        public string Name { get; set; }
        public string RequestUrl { get; set; }
        public string Content { get; set; }
        public HttpMethodType HttpMethodType { get; set; }
        public HttpRequestAuthType AuthorizationType { get; set; }
        public string Headers { get; set; }
        public string AuthorizationParameters { get; set; }
        public bool DisableSSL { get; set; }
        public int Status { get; set; }
        /// <summary>
        /// ExecutionTimeInSeconds is a double, so it keeps fractions of a second, while the timeout
        /// and retry interval are whole seconds stored as ints.
        /// </summary>
        public double ExecutionTimeInSeconds { get; set; }
        public string Result { get; set; }
        public string Error { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<System.DateTime> ExecutedDate { get; set; }
        public Nullable<System.Guid> RuleDefinitionId { get; set; }
        public Nullable<System.Guid> NodeId { get; set; }
        public Nullable<System.Guid> ParentId { get; set; }
        public bool RetryOnError { get; set; }
        public int RequestTimeoutSeconds { get; set; }
        public int RetryIntervalSeconds { get; set; }
        public int MaxRetryCount { get; set; }
        public string RetryForStatuses { get; set; }
        public int RetryCount { get; set; }
        public DateTime? NextExecutionDate { get; set; }
    }
}
