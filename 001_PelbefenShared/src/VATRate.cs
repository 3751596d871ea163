namespace Pelbefen.Shared;

/// <summary>
/// VAT rate of a product or document item; the number is the rate in percent (products default to 23).
/// </summary>
public enum VATRate
{
    Rate23 = 23,
    VATPL8 = 8,
    VATPL5 = 5,

    // Other names callers use for the same values.
    VATPL23 = Rate23,
    VAT23 = Rate23,
    Rate_23 = Rate23,
    rate_23 = Rate23,
    VATStandard = Rate23,
}
