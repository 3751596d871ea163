/*
 * Holds a project with an optional name and description, and the issue relations pointing to it
 * through a virtual collection.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
#pragma warning disable CS8632

namespace Pelbefen.DataAccess.Entities.Models
{
    public class ProjectEF : HorizonEntityBase
    {
        public string? Name { get; set; }
        public string? Description { get; set; }

        public virtual ICollection<IssueRelationEF> IssueRelation { get; set; }
    }
}
