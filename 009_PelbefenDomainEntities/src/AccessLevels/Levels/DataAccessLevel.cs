/*
 * Base for the per-entity access levels. It stores the user id and an AccessLevel, requires each
 * subclass to define IsEmpty, and gives Merge a default.
 */
using Pelbefen.Shared.Common;
using System;

namespace Pelbefen.Domain.Entities.AccessLevels.Levels
{
    public abstract class DataAccessLevel
    {
        private DataAccessLevel() { }

        public DataAccessLevel(Guid userId)
        {
            UserId = userId;
        }

        public Guid UserId { get; set; }
        public AccessLevel AccessLevel { get; set; }
        public abstract bool IsEmpty();
        /// <summary>
        /// Returns false and changes neither level unless a subclass overrides it.
        /// </summary>
        public virtual bool Merge(DataAccessLevel level)
        {
            return false;
        }

    }
}
