/*
 * Row model for one queued HTTP request action in the diagnostics grid: request details,
 * authorization data, status and timing. The Display names give each field its label.
 */
using Pelbefen.Shared;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings.Diagnostics
{
    public class HttpRequestActionQueueVM
    {
        [Display(Name = "Name")]
        public string Name { get; set; }

        [Display(Name = "Request url")]
        public string RequestUrl { get; set; }

        [Display(Name = "Contents")]
        public string Content { get; set; }

        /// <summary>
        /// Stored as enums; HttpRequestActionQueueGridVM maps their integer values back to names.
        /// </summary>
        [Display(Name = "Http method type")]
        public HttpMethodType HttpMethodType { get; set; }

        [Display(Name = "Authorization type")]
        public HttpRequestAuthType AuthorizationType { get; set; }

        [Display(Name = "Headers")]
        public string Headers { get; set; }

        [Display(Name = "Authorization parameters")]
        public string AuthorizationParameters { get; set; }

        [Display(Name = "Disable SSL")]
        public bool DisableSSL { get; set; }

        /// <summary>
        /// A plain int, which the grid reads as 0 to 3 for Created, InProgress, Executed and Error.
        /// </summary>
        [Display(Name = "Status")]
        public int Status { get; set; }

        [Display(Name = "Execution time [s]")]
        public double ExecutionTimeInSeconds { get; set; }

        [Display(Name = "Result")]
        public string Result { get; set; }

        [Display(Name = "Error")]
        public string Error { get; set; }

        /// <summary>
        /// Both dates are nullable, so either may be absent on a row.
        /// </summary>
        [Display(Name = "CreatedDate")]
        public DateTime? CreatedDate { get; set; }

        [Display(Name = "ExecutedDate")]
        public DateTime? ExecutedDate { get; set; }
    }
}
