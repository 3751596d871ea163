/*
 * Project record with a Guid id, an optional name and an optional string key.
 */
namespace Pelbefen.Web.DTO.HelpDesk.JiraProject
{
    using Pelbefen.Web.DTO.Common;

    public class JiraProjectDto : BaseDto
    {
        public Guid Id { get; set; }

        public string? Name { get; set; }

        public string? Key { get; set; }
    }
}
