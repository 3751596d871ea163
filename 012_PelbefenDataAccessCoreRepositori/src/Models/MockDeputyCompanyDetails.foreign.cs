/*
 * Holds a country list that starts empty rather than null.
 */
using System;
using System.Collections.Generic;

namespace Pelbefen.DataAccess.Core.Repositories.Models;
public partial class MockDeputyCompanyDetails
{

    public IReadOnlyCollection<CountryDTO> Countries { get; set; } = Array.Empty<CountryDTO>();
}
