/*
 * Plain template record with an int Id, a name and a description, and no base class.
 */
namespace Pelbefen.Web.DTO.Automation
{
    public class ITMTaskTemplateDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
