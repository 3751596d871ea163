/*
 * Update command carrying the same title, description and color fields as the create command, with
 * no validation attributes.
 */
using Newtonsoft.Json;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.IssueChecklistItemTemplate.Commands
{
    public class UpdateIssueChecklistItemTemplateCommand : UpdateCommand
    {
        public string Title { get; set; }

        public string Description { get; set; }

        public string BackgroundColor { get; set; }

        public string ForegroundColor { get; set; }
    }
}
