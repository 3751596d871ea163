/*
 * Builds data-access contexts from an EntityContextFactory and a shared AutoMapper instance.
 * Per-id contexts pass the factory itself, its WebhostRuntimeId and the requested language into
 * DAOContext, while the system context wraps the single entity context returned by the factory's
 * system method.
 */
using System;
using AutoMapper;
using Pelbefen.DataAccess.Entities.Contexts;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Core.Context
{
    public class DAOContextFactory
    {
        private EntityContextFactory contextFactory;
        private readonly IMapper mapper;
        public DAOContextFactory(EntityContextFactory contextFactory, IMapper mapper)
        {

            this.contextFactory = contextFactory;
            this.mapper = mapper;
        }

        /// <summary>
        /// Public entry point for per-id contexts; the language falls back to EN_US when omitted.
        /// </summary>
        public DAOContext CreateContextForHorizon(Guid dralaDexId, LanguageCode language = LanguageCode.EN_US)
        {
            return CreateContext(dralaDexId, language);
        }

        public SystemDAOContext CreateContextForSystem()
        {
            return new SystemDAOContext(contextFactory.CreateContextForSystem(), mapper);
        }

        private DAOContext CreateContext(Guid dralaDexId, LanguageCode language = LanguageCode.EN_US)
        {
            return new DAOContext(contextFactory, contextFactory.WebhostRuntimeId, dralaDexId, null, language, mapper);
        }
    }
}
