/*
 * Base for the data-access repositories: it holds the EntityContext and AutoMapper instance that
 * subclasses use for queries and mapping. It also gives a default existence check by id.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories.Common
{
	public class BaseDAORepository
	{
		protected EntityContext _context;
		protected readonly IMapper mapper;

		public BaseDAORepository(EntityContext context, IMapper mapper)
		{
			_context = context;
			this.mapper = mapper;
		}

		/// <summary>
		/// Reports false for any id unless a subclass overrides it.
		/// </summary>
		public virtual Task<bool> Exists(Guid id)
		{
			return Task.FromResult(false);
		}
	}
}
