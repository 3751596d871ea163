namespace Pelbefen.Web.Console.Helpers;

/// <summary>
/// Plain outcome of an operation, sent as JSON where no data set applies.
/// </summary>
public class OperationResult<T>
{
    public OperationResult(T result)
    {
        Result = result;
    }

    public T Result { get; }
}
