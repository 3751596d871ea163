/*
 * One recorded webhost run: start time, host, version and the audit transactions recorded during
 * it.
 */
using System;
using System.Collections.Generic;
using Pelbefen.BusinessLogic.CMDB.Common.Models;

namespace Pelbefen.BusinessLogic.Core.Models;
public class AuditWebhostRuntimeBO: BaseModelBO
{
    public DateTime StartDate { get; set; }

    public string Host { get; set; }

    public string Version { get; set; }

    public ICollection<AuditTransactionBO> AuditTransactions { get; set; }
}
