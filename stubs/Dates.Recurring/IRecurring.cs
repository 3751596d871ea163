// Stands in for Dates.Recurring.IRecurring of the Dates.Recurring package: a rule that yields the
// occurrence after or before a given time.
namespace Dates.Recurring;

public interface IRecurring
{
    DateTime? Next(DateTime after);

    DateTime? Previous(DateTime before);
}
