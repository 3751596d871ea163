using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Repository;
using Pelbefen.DataAccess.Entities.Configuration;
using Pelbefen.Shared.Enums.Core;
using Pelbefen.Shared.Rules.Actions;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Services.Core.RuleActions;

/// <summary>
/// Settings for the user synchronisation rule that names the database view to read and the
/// connection to read it through.
/// </summary>
public class ObviTecDatabaseUserSynchronizationActionParams
{
    public string NameofView { get; set; }
    public Guid? DatabaseConnectionId { get; set; }
}
