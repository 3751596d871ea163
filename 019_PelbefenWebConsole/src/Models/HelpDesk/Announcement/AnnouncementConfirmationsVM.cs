/*
 * View model for the announcement confirmations modal; it holds a list of announcements, which
 * starts empty.
 */
namespace Pelbefen.Web.Console.Models.HelpDesk.Announcement
{
    public class AnnouncementConfirmationsVM : ModalContentVM
    {
        public List<AnnouncementVM> Announcements { get; set; } = new();

        public AnnouncementConfirmationsVM() : base("Announcements/ConfirmationsView")
        {
        }
    }
}
