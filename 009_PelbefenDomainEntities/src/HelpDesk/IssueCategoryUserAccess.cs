/*
 * Grants one person access to one issue category. Both keys are required Guids, and each is paired
 * with its navigation property.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Users;
using System;

namespace Pelbefen.Domain.Entities.HelpDesk
{
    public class IssueCategoryUserAccess : BaseModel
    {
        public Guid IssueCategoryId { get; set; }
        public IssueCategory IssueCategory { get; set; }

        public Guid UserId { get; set; }
        public Person User { get; set; }

        public IssueCategoryUserAccess()
        {

        }
    }
}
