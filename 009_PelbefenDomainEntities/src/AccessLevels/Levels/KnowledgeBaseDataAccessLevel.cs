/*
 * Describes knowledge base access through three optional slots (categories, post status, post
 * user), one per DataAccessLevelType from GetAccessLevelTypes, in the same order. It also holds an
 * agent flag and a list of conditional group ids. IsEmpty reads only the three slots.
 */
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using System;
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.AccessLevels.Levels
{
    public class KnowledgeBaseDataAccessLevel : DataAccessLevel
    {
        public KnowledgeBaseDataAccessLevel(System.Guid userId) : base(userId)
        { }

        public KnowledgeBaseWithCategoriesDataAccessLevelParams KnowledgeBaseAccesslevel { get; set; }

        public KnowledgeBasePostWithStatusDataAccessLevelParams KnowledgeBasePostWithStatusAccessLevel { get; set; }

        public KnowledgeBasePostWithUserDataAccessLevelParams KnowledgeBasePostWithUserAccessLevel { get; set; }

        public bool UserIsAgent { get; set; }

        /// <summary>
        /// Has no initializer, so it stays null until set. Like UserIsAgent, it has no effect on
        /// IsEmpty.
        /// </summary>
        public List<Guid> UserConditionalGroups { get; set; }

        public static List<DataAccessLevelType> GetAccessLevelTypes()
        {
            return new List<DataAccessLevelType>
            {
                DataAccessLevelType.KnowledgeBaseDataAccessLevel,
                DataAccessLevelType.KnowledgeBasePostWithStatusDataAccessLevel,
                DataAccessLevelType.KnowledgeBasePostWithUserDataAccessLevel
            };
        }

        public override bool IsEmpty()
        {
            return KnowledgeBaseAccesslevel == null &&
                   KnowledgeBasePostWithStatusAccessLevel == null &&
                   KnowledgeBasePostWithUserAccessLevel == null;
        }
    }
}
