/*
 * Removal request for a database connection, adding nothing to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.DatabaseConnection.Commands;
public class RemoveDatabaseConnectionCommand : DeleteCommand
{
}
