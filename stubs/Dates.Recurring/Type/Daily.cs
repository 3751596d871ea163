// Stands in for Dates.Recurring.Type.Daily of the Dates.Recurring package: every X days at the
// time of day of Starting.
namespace Dates.Recurring.Type;

public class Daily : RecurrenceType
{
    public Daily(int x, DateTime starting, DateTime? ending = null) : base(x, starting, ending)
    {
    }

    public override DateTime? Next(DateTime after)
    {
        if (after < Starting)
            return WithinRange(Starting);

        long days = (long)Math.Floor((after - Starting).TotalDays);
        long k = days - days % X;
        DateTime candidate = Starting.AddDays(k);
        while (candidate <= after)
        {
            k += X;
            candidate = Starting.AddDays(k);
        }
        return WithinRange(candidate);
    }

    public override DateTime? Previous(DateTime before)
    {
        DateTime limit = Ending.HasValue && Ending.Value < before ? Ending.Value.AddTicks(1) : before;
        if (limit <= Starting)
            return null;

        long days = (long)Math.Floor((limit - Starting).TotalDays);
        long k = days - days % X;
        DateTime candidate = Starting.AddDays(k);
        while (candidate >= limit)
        {
            k -= X;
            if (k < 0)
                return null;
            candidate = Starting.AddDays(k);
        }
        return candidate;
    }
}
