// Stands in for Dates.Recurring.Ordinal of the Dates.Recurring package: which week of the month
// an occurrence falls in.
namespace Dates.Recurring;

public enum Ordinal
{
    First = 1,
    Second = 2,
    Third = 3,
    Forth = 4,
    Last = 5
}
