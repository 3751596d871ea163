/*
 * Announcement details view model that pairs one announcement with each person's confirmation
 * state.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.Announcement
{
    public class AnnouncementDetailsVM
    {
        public AnnouncementVM Announcement { get; set; }

        [Display(Name = "User confirmations")]
        public List<AnnouncementUserConfirmationVM> UserConfirmations { get; set; }
    }
}
