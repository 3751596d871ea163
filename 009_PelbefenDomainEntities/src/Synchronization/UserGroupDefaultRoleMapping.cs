/*
 * Maps a user group mask string to an optional default role Id.
 */
using System;

namespace Pelbefen.Domain.Entities.Synchronization
{
    public class UserGroupDefaultRoleMapping
    {
        public string UserGroupMask { get; set; }
        public Guid? DefaultRoleId { get; set; }
    }
}
