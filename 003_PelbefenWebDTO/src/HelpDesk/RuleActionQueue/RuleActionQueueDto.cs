/*
 * Read model of a queued rule action: its code, status, name and parameters, its creation and
 * execution times, and result and error text.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.HelpDesk.RuleActionQueue
{
    public class RuleActionQueueDto : BaseDto
    {
        public Guid Id { get; set; }

        public int ActionCode { get; set; }

        public int Status { get; set; }

        public string Name { get; set; }

        public string Parameters { get; set; }

        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// This date is nullable while CreatedDate is not, so only this one can be absent.
        /// </summary>
        public DateTime? ExecutedDate { get; set; }

        public string Result { get; set; }

        public string Error { get; set; }
    }
}
