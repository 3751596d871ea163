namespace Pelbefen.Domain.Entities.Forms;

/// <summary>
/// A list of values stored as JSON in a condition operand, for example the ids an IN condition
/// accepts.
/// </summary>
public class ArrayData<T>
{
    public ArrayData(params T[] values)
    {
        Values = values.ToList();
    }

    public List<T> Values { get; set; }
}
