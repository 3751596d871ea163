/*
 * Holds the parameters for a backup rule action: an optional list of integer backup types, where
 * null and an empty list remain distinct values.
 */
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Services.AssetManagement;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models.AgetnsInventory.Mobile;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class MakeBackupParams
{
    public List<int>? BackupTypes { get; set; }
}
