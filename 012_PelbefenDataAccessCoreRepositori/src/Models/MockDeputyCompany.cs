
/*
 * Plain data holder for a company's deputy approval summary; Approved starts false and personnel
 * counts are decimals.
 */
namespace Pelbefen.DataAccess.Core.Repositories.Models;

public class MockDeputyCompany
{
    public string CompanyName { get; set; }
    public bool Approved { get; set; } = false;
    public string Sender { get; set; }

    public decimal ApprovedPersonnel { get; set; }
    public decimal NotApprovedPersonnel { get; set; }

    public string DeputyStatus { get; set; }
}
