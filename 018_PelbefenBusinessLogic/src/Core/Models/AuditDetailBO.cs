/*
 * One audited column change: table, column, record id, old and new values as text, and the owning
 * transaction.
 */
using System;
using Pelbefen.BusinessLogic.CMDB.Common.Models;

namespace Pelbefen.BusinessLogic.Core.Models;
public class AuditDetailBO : BaseModelBO
{
    public string ModifiedTable { get; set; }

    public string ModifiedColumn { get; set; }

    public Guid ModifiedRecord { get; set; }

    public string OldValue { get; set; }

    public string NewValue { get; set; }

    public AuditTransactionBO AuditTransaction { get; set; }
}
