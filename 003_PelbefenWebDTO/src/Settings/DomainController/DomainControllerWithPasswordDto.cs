/*
 * Extends the domain controller view with its password, which the base DTO leaves out.
 */
namespace Pelbefen.Web.DTO.Settings.DomainController
{
    public class DomainControllerWithPasswordDto : DomainControllerDto
    {
        public string? Password { get; set; }
    }
}
