/*
 * Create request wrapping a whole DatabaseConnectionToManipulationDto rather than flat fields.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.DatabaseConnection.Commands;
public class CreateDatabaseConnectionCommand : CreateCommand
{
    public DatabaseConnectionToManipulationDto DatabaseConnection { get; set; }
}
