/*
 * Assigns one role Id to a list of OU strings, which starts null.
 */
using System;
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.Synchronization
{
    public class DirectoryServiceOUListUserRole
    {
        public Guid RoleId { get; set; }
        public  List<string> OUs { get; set; }
    }
}
