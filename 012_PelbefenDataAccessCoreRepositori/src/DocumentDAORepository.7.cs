using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Shared;
using System.Linq.Expressions;
using static Pelbefen.Domain.Entities.Core.Documents.Document;

namespace Pelbefen.DataAccess.Core.Repositories
{
	public partial class DocumentDAORepository : CRUDDAORepository<Document, DocumentEF>
	{

	}
}
