namespace Pelbefen.Utilities;

/// <summary>
/// Outcome of a command or query. Each value is the HTTP status code the API answers with
/// (controllers return StatusCode((int)status); handlers cast HResult/StatusCodes to it).
/// </summary>
public enum ResultStatus
{
    OK = 200,
    BadRequest = 400,
    Unauthorized = 401,
    Forbidden = 403,
    NotFound = 404,
    Conflict = 409,
    Gone = 410,
    UnprocessableEntity = 422,
    InternalServerError = 500,
}
