/*
 * Records one changed column value: the table, column and Guid of the modified record, its old and
 * new values as strings, and the owning AuditTransaction.
 */
using Pelbefen.Domain.Entities.Common;
using System;

namespace Pelbefen.Domain.Entities.Audits;

public class AuditDetailDO : BaseModel
{
    public string ModifiedTable { get; set; }
    public string ModifiedColumn { get; set; }
    public Guid ModifiedRecord { get; set; }
    
    public string OldValue { get; set; }
    
    public string NewValue { get; set; }
    
    public AuditTransaction AuditTransaction { get; set; }
}
