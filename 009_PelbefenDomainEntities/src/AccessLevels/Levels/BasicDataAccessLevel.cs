/*
 * Carries a single optional BasicDataAccessLevelParameters slot and counts as empty while it is
 * null; DatabaseConnectionDataAccessLevel and DomainControllerDataAccessLevel reuse this slot and
 * this test.
 */
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Shared.Common;

namespace Pelbefen.Domain.Entities.AccessLevels.Levels
{
    public class BasicDataAccessLevel : DataAccessLevel
    {
        public BasicDataAccessLevel(System.Guid userId) : base(userId)
        {
        }
        public BasicDataAccessLevel() : base(System.Guid.Empty) { }

        public BasicDataAccessLevelParameters BasicParameters { get; set; }

        public override bool IsEmpty()
        {
            return BasicParameters == null;
        }
    }
}
