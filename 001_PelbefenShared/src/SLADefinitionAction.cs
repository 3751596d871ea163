namespace Pelbefen.Shared;

/// <summary>
/// What an SLA definition measures: time to response or to resolution.
/// </summary>
public enum SLADefinitionAction
{
    Response = 0,
    Resolution = 1,
    SLADueDate = 2,

    // Other names callers use for the same values.
    FirstResponse = Response,
    Resolve = Resolution,
    ResolutionTime = Resolution,
}
