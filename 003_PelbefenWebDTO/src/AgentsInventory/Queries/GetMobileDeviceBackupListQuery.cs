/*
 * List query for backups with an optional agent id, an optional int backup type and a search
 * phrase; nulls leave those values unset.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.AgentsInventory.Queries;

public class GetMobileDeviceBackupListQuery : BaseListQuery
{
    public Guid? AgentId { get; set; }
    public int? BackupType { get; set; }
    public string SearchPhrase { get; set; }

    public GetMobileDeviceBackupListQuery() : base()
    {

    }
}
