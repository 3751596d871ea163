/*
 * Carries the changed entry text and filter type for an existing mail filter.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.MailFilter.Commands
{
    public class UpdateMailFilterCommand : UpdateCommand
    {
        public string Entry { get; set; }

        public MailFilterType FilterType { get; set; }
    }
}
