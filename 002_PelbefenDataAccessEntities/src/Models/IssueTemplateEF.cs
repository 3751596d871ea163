/*
 * Gives a Name and Description to a stored IssueEF row, referenced by the required IssueId.
 */
using System;
namespace Pelbefen.DataAccess.Entities.Models
{
    public partial class IssueTemplateEF : HorizonEntityBase
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public Guid IssueId { get; set; }

        public IssueEF Issue { get; set; }
    }
}
