/*
 * Pairs a required issue type id with a required issue status id, with no navigation properties.
 */
using System;

#nullable disable
namespace Pelbefen.DataAccess.Entities.Models
{
    public partial class IssueTypeStatusEF : HorizonEntityBase
    {
        public Guid IssueTypeId { get; set; }
        public Guid IssueStatusId { get; set; }
    }
}
