/*
 * Row model for one queued rule action: its code, status, name, parameters, timestamps and
 * outcome.
 */
using Pelbefen.Shared;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings.Diagnostics
{
    public class RuleActionQueueVM
    {
        /// <summary>
        /// Has no Display attribute and no column in RuleActionQueueGridVM.
        /// </summary>
        public int ActionCode { get; set; }

        [Display(Name = "Status")]
        public int Status { get; set; }

        [Display(Name = "Name")]
        public string Name { get; set; }

        [Display(Name = "Parameters")]
        public string Parameters { get; set; }
        
        [Display(Name = "CreatedDate")]
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// ExecutedDate may be null, while CreatedDate is non-nullable.
        /// </summary>
        [Display(Name = "ExecutedDate")]
        public DateTime? ExecutedDate { get; set; }

        /// <summary>
        /// Result and Error start as empty strings rather than null.
        /// </summary>
        [Display(Name = "Result")]
        public string Result { get; set; } = string.Empty;

        [Display(Name = "Error")]
        public string Error { get; set; } = string.Empty;
    }
}
