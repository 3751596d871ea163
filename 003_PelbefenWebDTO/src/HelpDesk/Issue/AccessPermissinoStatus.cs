/*
 * Change states for an entry, numbered from 1, so a default zero matches no named member.
 */
namespace Pelbefen.Web.DTO.HelpDesk.Issue;

public enum AccessPermissinoStatus
{
    Added = 1,
    Modified = 2,
    Removed = 3,
    NoChange = 4
}
