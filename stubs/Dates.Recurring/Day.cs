// Stands in for Dates.Recurring.Day of the Dates.Recurring package: the days of the week as
// flags, so several days can be stored in one number.
namespace Dates.Recurring;

[Flags]
public enum Day
{
    Monday = 1,
    Tuesday = 2,
    Wednesday = 4,
    Thursday = 8,
    Friday = 16,
    Saturday = 32,
    Sunday = 64
}
