namespace Pelbefen.Shared.Common;

/// <summary>
/// Level of access a data-access group grants to business objects; stored as an integer. None,
/// Selection, ReadRelated, Read and Write are the levels the access services compute; a higher
/// level satisfies a lower one. The other names have no stored value known yet.
/// </summary>
public enum AccessLevel
{
    None = 0,
    Selection = 1,
    ReadRelated = 2,
    Read = 3,
    Write = 4,
    TicketEdit = 103,
    ReadData = 106,
    Manager = 107,
    Viewer = 108,
    Queries = 109,
    User = 111,
    Undefined = 112,
    Subordinates = 113,
    Reader = 114,
    PersonalRead = 117,
    List = 118,
    Granted = 119,
    Commands = 122,

    // Same member spelled with other letter case by some callers.
    READ = Read,

    // The administrators' data-access group grants with this name: full (write) access.
    Allow = Write,
}
