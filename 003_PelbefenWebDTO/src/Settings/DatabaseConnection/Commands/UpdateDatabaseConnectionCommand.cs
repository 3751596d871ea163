/*
 * Update request wrapping the same DatabaseConnectionToManipulationDto that the create command
 * uses.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.DatabaseConnection.Commands;
public class UpdateDatabaseConnectionCommand : UpdateCommand
{
    public DatabaseConnectionToManipulationDto DatabaseConnection { get; set; }
}
