/*
 * Plain settings holder for a rule action: a view name and an optional, nullable database
 * connection identifier, with no behavior.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Services.Core.RuleActions;

public class ObviTecDatabaseUserSynchronizationActionParams
{
    public string NameofView { get; set; }
    public Guid? DatabaseConnectionId { get; set; }
}
