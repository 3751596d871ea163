/*
 * Describes access to configuration item relations through four optional slots (subordinate, type,
 * user, issue). Each slot pairs with one DataAccessLevelType listed by GetAccessLevelTypes, in the
 * same order as the properties. IsEmpty is true only while all four are null.
 */
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.AccessLevels.Levels
{
    public class ConfigurationItemRelationDataAccessLevel : DataAccessLevel
    {
        public ConfigurationItemRelationDataAccessLevel(System.Guid userId) : base(userId)
        {
        }
        public ConfigurationItemRelationWithSubordinateDataAccessLevelParams SubordinateAccessLevel { get; set; }
        public ConfigurationItemRelationWithTypeDataAccessLevelParams TypeAccessLevel { get; set; }
        public ConfigurationItemRelationWithUserDataAccessLevelParams UserAccessLevel { get; set; }
        public ConfigurationItemRelationWithIssueDataAccessLevelParams IssueAccessLevel { get; set; }

        /// <summary>
        /// Returns a new four-element list on each call, so callers may change it without affecting
        /// one another.
        /// </summary>
        public static List<DataAccessLevelType> GetAccessLevelTypes()
        {
            return new List<DataAccessLevelType>
            {
                DataAccessLevelType.ConfigurationItemRelationWithSubordinateDataAccessLevel,
                DataAccessLevelType.ConfigurationItemRelationWithTypeDataAccessLevel,
                DataAccessLevelType.ConfigurationItemRelationWithUserDataAccessLevel,
                DataAccessLevelType.ConfigurationItemRelationWithIssueDataAccessLevel,
            };
        }

        /// <summary>
        /// Uses is null, which tests the reference directly and ignores any == operator the
        /// parameter types might define. One set slot is enough to return false.
        /// </summary>
        public override bool IsEmpty()
        {
            return SubordinateAccessLevel is null 
                && TypeAccessLevel is null 
                && UserAccessLevel is null 
                && IssueAccessLevel is null;
        }
    }
}
