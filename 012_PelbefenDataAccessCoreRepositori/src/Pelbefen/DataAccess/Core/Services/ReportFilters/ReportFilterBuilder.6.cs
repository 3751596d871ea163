using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared.Reports;
using Newtonsoft.Json;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Services.ReportFilters 
{
    public partial class ReportFilterBuilder
    {
    }
}
