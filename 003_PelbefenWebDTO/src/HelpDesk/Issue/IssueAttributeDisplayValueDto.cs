/*
 * Label and value string pair for showing one issue attribute.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.HelpDesk.Issue
{
    public class IssueAttributeDisplayValueDto : BaseDto
    {
        public string Label { get; set; }
        public string Value { get; set; }
    }
}
