/*
 * Ensures that phone, email and portal communication channels exist. Each is looked up by system
 * code and created only when no channel with that code is found, so repeat runs add nothing.
 * CreateMissingCommunicationChannelsDataSeeder only delegates to
 * CreateMissingCommunicationChannels2DataSeeder, which does the work and commits once.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    class CreateMissingCommunicationChannels2DataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // The check is by system code only, so an existing channel with that code is kept even
            // if its name differs.
            if (!(await context.CommunicationChanelRepository.GetBySystemCodeAsync(CommunicationChannelCode.Phone)).Data.Any())
                await context.CommunicationChanelRepository.AddAsync(CreateCommunicationChannel("Phone", "Telefon", "Telefon", "Teléfono", CommunicationChannelCode.Phone));

            if (!(await context.CommunicationChanelRepository.GetBySystemCodeAsync(CommunicationChannelCode.Email)).Data.Any())
                await context.CommunicationChanelRepository.AddAsync(CreateCommunicationChannel("Email", "E-mail", "Email", "Correo electrónico", CommunicationChannelCode.Email));

            // The portal channel is stored under CommunicationChannelCode.System.
            if (!(await context.CommunicationChanelRepository.GetBySystemCodeAsync(CommunicationChannelCode.System)).Data.Any())
                await context.CommunicationChanelRepository.AddAsync(CreateCommunicationChannel("Portal", "Portal", "Portal", "Portal", CommunicationChannelCode.System));

            // One commit saves any channels added above; when all three already exist, it saves
            // nothing new.
            await context.CommitAsync();

            // This local function uses the seeder's context for the tenant id. The translation key
            // is built from the English name with spaces turned into underscores, so "Phone" gives
            // "CommunicationChannel_Phone". The names are passed in the order English, Polish,
            // German, Spanish.
            CommunicationChannel CreateCommunicationChannel(string nameEn, string namePl, string nameDe, string nameEs, Guid? systemCode)
            {
                return new CommunicationChannel
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    Name = Translation.CreateSystem($"CommunicationChannel_{nameEn.Replace(" ", "_")}", nameEn, namePl, nameDe, nameEs),
                    SystemCode = systemCode
                };
            }
        }
    }

    class CreateMissingCommunicationChannelsDataSeeder : IDataSeeder
    {
        public Task SeedDataAsync(DAOContext context)
        {
            // Creates a fresh instance of the worker class on each call and returns its task
            // without awaiting it.
            return new CreateMissingCommunicationChannels2DataSeeder().SeedDataAsync(context);
        }
    }
}
