/*
 * Takes every create field, password included, under its own type, apart from a real create.
 */
namespace Pelbefen.Web.DTO.Settings.DomainController.Commands
{
    public class TestDomainControllerCommand : CreateDomainControllerCommand
    {
    }
}
