/*
 * Carries one logon attempt for display: the user as both a person and an id, the login entered,
 * session start and optional end, IP address, user agent and two status flags. The Display names
 * give the captions for fields and columns.
 */
using Pelbefen.Web.Console.Models.Core.Person;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.AuditLogon
{
    public class AuditLogonVM
    {
        public Guid? Id { get; set; }

        [Display(Name = "User")]
        public PersonVM? User { get; set; }

        public Guid? UserId { get; set; }

        [Display(Name = "Entered login")]
        public string EnteredLogin { get; set; }

        [Display(Name = "Session start time")]
        public DateTime SessionStartTime { get; set; }

        [Display(Name = "Session end time")]
        public DateTime? SessionEndTime { get; set; }

        [Display(Name = "IP address")]
        public string IPAddress { get; set; }

        /// <summary>
        /// The user agent string is captioned "Browser".
        /// </summary>
        [Display(Name = "Browser")]
        public string UserAgent { get; set; }

        [Display(Name = "Is succesfull")]
        public bool IsSuccesfull { get; set; }

        [Display(Name = "Currently connected")]
        public bool CurrentlyConnected { get; set; }
    }
}
