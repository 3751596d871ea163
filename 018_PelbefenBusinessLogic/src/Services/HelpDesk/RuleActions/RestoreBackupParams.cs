/*
 * Holds the parameters for a backup-restore action: the Guid of the backup file and an integer
 * backup type, neither of which is checked here.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Tools;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models.AgetnsInventory.Mobile;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class RestoreBackupParams
{
    public Guid FileId { get; set; }
    public int BackupType{ get; set; }
}
