/*
 * Named data-access group that must belong to a UserConditionalGroup, since its foreign key is a
 * non-nullable Guid, and that collects UserConditionalDataAccessLevel rows in DataAccessLevels.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared.Common;

namespace Pelbefen.Domain.Entities.AccessLevels;

public class UserConditionalDataAccessGroup : BaseModel
{
    public string Name { get; set; }

    public string Description { get; set; }

    public AccessLevel AccessLevel { get; set; }

    public Guid? SystemTypeCode { get; set; }

    public Guid UserConditionalGroupId { get; set; }

    public UserConditionalGroup UserConditionalGroup { get; set; }

    public List<UserConditionalDataAccessLevel> DataAccessLevels { get; set; }
}
