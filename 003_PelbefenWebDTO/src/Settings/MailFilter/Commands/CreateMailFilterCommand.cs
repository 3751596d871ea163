/*
 * Carries a new mail filter: the entry text and which MailFilterType it is.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.MailFilter.Commands
{
    public class CreateMailFilterCommand : CreateCommand
    {
        public string Entry { get; set; }

        public MailFilterType FilterType { get; set; }
    }
}
