namespace Pelbefen.Shared;

/// <summary>
/// How the conditions of a conditional group combine: all of them, any of them, or checked every time.
/// </summary>
public enum UserConditionalGroupCheckMode
{
    All = 0,
    Any = 1,
    AlwaysCheck = 2,

    // Other names callers use for the same values.
    And = All,
    AtLeastOneConditionMustBeSatisfied = Any,
}
