/*
 * Minimal organization list item that holds only an Id and a Name, copied from the list DTO or
 * left at their defaults.
 */
namespace Pelbefen.Web.Console.Models.Core.Organization
{
    using Pelbefen.Web.DTO.Core.Organization;

    public class OrganizationListVM
    {
        public OrganizationListVM() { }
        public OrganizationListVM(
           OrganizationListDto dto)
        {
            Id = dto.Id;
            Name = dto.Name;
        }

        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
