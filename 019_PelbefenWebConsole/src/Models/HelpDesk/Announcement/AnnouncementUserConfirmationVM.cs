/*
 * Pairs one person with whether that person confirmed an announcement. Lists of these fill the
 * details model.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.Console.Models.Core.Person;

namespace Pelbefen.Web.Console.Models.HelpDesk.Announcement
{
    public class AnnouncementUserConfirmationVM
    {
        public PersonVM Person { get; set; }

        [Display(Name = "Confirmation")]
        public bool HasConfirmed { get; set; }
    }
}
