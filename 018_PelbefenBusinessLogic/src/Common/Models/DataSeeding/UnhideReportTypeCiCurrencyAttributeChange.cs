/*
 * Makes the CiCurrencyAttributeChange report definition type visible by calling ChangeVisibility
 * with hidden set to false.
 */
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    using System.Threading.Tasks;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.DataAccess.Entities.Models;
    using Pelbefen.Domain.Entities.Translations;
    using Pelbefen.Shared;

    public class UnhideReportTypeCiCurrencyAttributeChange : IDataSeeder
    {
        /// <summary>
        /// The repository's task is returned directly rather than awaited here.
        /// </summary>
        public Task SeedDataAsync(DAOContext context)
        {
            return context.ReportDefinitionTypeRepository.ChangeVisibility(SystemReportDefinitionTypeCode.CiCurrencyAttributeChange, hidden: false);
        }

    }
}
