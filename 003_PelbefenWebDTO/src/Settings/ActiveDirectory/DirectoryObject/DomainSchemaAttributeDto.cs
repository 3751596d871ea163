/*
 * Carries one schema attribute name and is the element type of the class-attributes query's result
 * list.
 */
namespace Pelbefen.Web.DTO.Settings.ActiveDirectory.DirectoryObject
{
    using Pelbefen.Web.DTO.Common;

    public class DomainSchemaAttributeDto : BaseDto
    {
        public string Name { get; set; }
    }
}
