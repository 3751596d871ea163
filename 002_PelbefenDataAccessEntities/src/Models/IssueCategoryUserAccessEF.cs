
/*
 * Grants one person access to one issue category. Both Ids are required, and the navigation to
 * PersonEF is named User.
 */
namespace Pelbefen.DataAccess.Entities.Models
{
    using System;
    
    public partial class IssueCategoryUserAccessEF : HorizonEntityBase
    {
        public System.Guid IssueCategoryId { get; set; }
        public IssueCategoryEF IssueCategory { get; set; }
        public System.Guid UserId { get; set; }
        public PersonEF User  { get; set; }
    }
}
