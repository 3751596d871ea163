/*
 * Conditional data access group with a name, a description, an AccessLevel and an optional system
 * type code. It also holds a user conditional group, by id and as a nested object, and its list of
 * access levels. Each level points back to its group, so filling both sides forms an object cycle
 * for any serializer that follows references.
 */
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessLevel;
using Pelbefen.Web.DTO.Core.UserConditionalGroup;

namespace Pelbefen.Web.DTO.Core.UserConditionalDataAccessGroup;

public class UserConditionalDataAccessGroupDto : BaseDto
{
    public Guid Id { get; set; }

    public string Name { get; set; }
    public string Description { get; set; }

    public AccessLevel AccessLevel { get; set; }
    public Guid? SystemTypeCode { get; set; }

    public Guid UserConditionalGroupId { get; set; }
    public UserConditionalGroupDto UserConditionalGroup { get; set; }

    public List<UserConditionalDataAccessLevelDto> DataAccessLevels { get; set; }
}
