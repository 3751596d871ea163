/*
 * Slim urgency row with an id, a plain string name and an optional weight; unlike IssueUrgencyDto
 * it does not derive from BaseDto.
 */
namespace Pelbefen.Web.DTO.HelpDesk.IssueUrgency
{
    public class IssueUrgencyListDto
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public int? Weight { get; set; }
    }
}
