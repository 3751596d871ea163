/*
 * Describes access to configuration items through three optional slots (type, organizational
 * structure, organization), each matched to a DataAccessLevelType from GetAccessLevelTypes. It
 * also keeps a list of organization ids for the user. IsEmpty reads only the three slots.
 */
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using System;
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.AccessLevels.Levels
{
    public class ConfigurationItemDataAccessLevel : DataAccessLevel
    {
        /// <summary>
        /// Starts as an empty list rather than null, so callers can add to it or loop over it
        /// without a null check. Its contents have no effect on IsEmpty.
        /// </summary>
        public List<Guid> UserOrganizations { get; set; } = new List<Guid>();
        public ConfigurationItemDataAccessLevel(System.Guid userId) : base(userId)
        {
            
        }
        public ConfigurationItemWithTypeDataAccessLevelParams TypeAccessLevel { get; set; }

        public ConfigurationItemWithOrganizationalStructureDataAccessLevelParams OrganizationalStructureAccessLevel { get; set; }

        public ConfigurationItemWithOrganizationDataAccessLevelParams OrganizationAccessLevel { get; set; }

        public static List<DataAccessLevelType> GetAccessLevelTypes()
        {
            return new List<DataAccessLevelType>
            {
                DataAccessLevelType.ConfigurationItemWithTypeDataAccessLevel,
                DataAccessLevelType.ConfigurationItemWithOrganizationalStructureDataAccessLevel,
                DataAccessLevelType.ConfigurationItemWithOrganizationDataAccessLevel

            };
        }

        public override bool IsEmpty()
        {
            return TypeAccessLevel == null &&
                   OrganizationalStructureAccessLevel == null && OrganizationAccessLevel == null;
        }
    }
}
