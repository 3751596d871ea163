/*
 * Create command for a checklist item template holding title, description and background and
 * foreground colors. None of these fields carries validation attributes.
 */
using Newtonsoft.Json;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.IssueChecklistItemTemplate.Commands
{
    public class CreateIssueChecklistItemTemplateCommand : CreateCommand
    {
        public string Title { get; set; }

        public string Description { get; set; }

        public string BackgroundColor { get; set; }

        public string ForegroundColor { get; set; }
    }
}
