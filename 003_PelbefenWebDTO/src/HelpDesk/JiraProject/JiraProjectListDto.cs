/*
 * Project list row that adds a string ProjectId beside the Guid Id, the key and the name.
 */
namespace Pelbefen.Web.DTO.HelpDesk.JiraProject
{
    using Pelbefen.Web.DTO.Common;
    public class JiraProjectListDto : BaseDto
    {
        public Guid Id { get; set; }
        public string? Key { get; set; }
        public string? ProjectId { get; set; }
        public string? Name { get; set; }
    }
}
