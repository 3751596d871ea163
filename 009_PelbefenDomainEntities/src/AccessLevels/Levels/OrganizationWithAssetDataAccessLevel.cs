/*
 * Holds a flag for the user's own organizations and a list of allowed asset organization ids,
 * which starts out empty. IsEmpty returns false whatever they hold.
 */
using System;
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.AccessLevels.Levels
{
    public class OrganizationWithAssetDataAccessLevel
    {
        public OrganizationWithAssetDataAccessLevel()
        {

        }
        public bool MyOrganizations { get; set; }
        public List<Guid> AllowedAssetOrganizations { get; set; } = new List<Guid>();

        public bool IsEmpty()
        {
            return false;
        }
    }
}
