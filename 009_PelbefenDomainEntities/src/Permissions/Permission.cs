/*
 * Defines a permission entity with an integer code, a name, an optional description, a ParentId
 * and a Children list of other permissions. CreateSystem builds one from a PermissionCode enum
 * value, taking the enum's numeric value as Code and its member name as Name. The implicit int
 * conversion lets a Permission be passed wherever its code is expected.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.Domain.Entities.Permissions
{
    public class Permission : BaseModel
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public Permission(int code, string name, string description = null)
        {
            Id = Guid.NewGuid();
            Name = name;
            Code = code;
            Description = description;
        }

        /// <summary>
        /// Unlike the first constructor, this one does not assign Id, so Id keeps whatever
        /// BaseModel gives it. It sets DralaDexId instead, and CreateSystem builds through it.
        /// </summary>
        public Permission(int code, string name, Guid dralaDexId, string description = null) //constructor For unit tests
        {
            Name = name;
            Code = code;
            DralaDexId = dralaDexId;
            Description = description;
        }

        public static Permission CreateSystem(PermissionCode code, Guid? parentId, Guid dralaDexId)
        {
            // For example, a PermissionCode member whose value is 5 gives Code 5 and a Name equal
            // to that member's name.
            return new Permission((int)code, code.ToString(), dralaDexId) { ParentId = parentId };
        }

        public Guid? ParentId { get; set; }
        public List<Permission> Children { get; set; }
        public int Code { get; set; }
        public String Name { get; set; }
        public String Description { get; set; }

        /// <summary>
        /// Reads Code with no null check, so converting a null Permission throws
        /// NullReferenceException.
        /// </summary>
        public static implicit operator int(Permission perm)
        {
            return perm.Code;
        }
    }
}
