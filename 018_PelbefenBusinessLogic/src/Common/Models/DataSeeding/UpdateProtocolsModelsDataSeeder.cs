/*
 * Adds three protocol permissions, each under a parent permission looked up by code, then rewrites
 * every protocol definition's report files. Each file is reloaded as a FastReport template and
 * given a fresh set of empty, typed data sources. The result is stored as a new file resource, and
 * the definition is pointed at it. One commit saves the permissions, files and edits. After that,
 * permission codes 501 to 503 are granted to the admin role, and 501 to the issue assignee.
 */
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Web.DTO.CMDB.Protocol;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class UpdateProtocolsModelsDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // A permission must come back here, because its Id is read below with no null check;
            // the same holds for the lookups with 21 and 258.
            var vendorReport = await context.Permissions.GetAll(106);
            var vendorReportPerm = vendorReport.Data.FirstOrDefault();
            // The name is the enum member's own name, and the new permission is made a child of
            // the permission found above.
            var newVendorReport = new Permission((int)Shared.PermissionCode.FullAccessToAssetProtocols, Shared.PermissionCode.FullAccessToAssetProtocols.ToString(), context.DralaDexId, null)
            {
                ParentId = vendorReportPerm.Id
            };
            await context.Permissions.AddAsync(newVendorReport);

            var helpdesk = await context.Permissions.GetAll(21);
            var helpdeskPerm = helpdesk.Data.FirstOrDefault();
            var newHelpdesk = new Permission((int)Shared.PermissionCode.PossibilityToGenerateIssueProtocol, Shared.PermissionCode.PossibilityToGenerateIssueProtocol.ToString(), context.DralaDexId, null)
            {
                ParentId = helpdeskPerm.Id
            };
            await context.Permissions.AddAsync(newHelpdesk);

            var person = await context.Permissions.GetAll(258);
            var personPerm = person.Data.FirstOrDefault();
            var newJob = new Permission((int)Shared.PermissionCode.FullAccessToPersonProtocols, Shared.PermissionCode.FullAccessToPersonProtocols.ToString(), context.DralaDexId, null)
            {
                ParentId = personPerm.Id
            };
            await context.Permissions.AddAsync(newJob);

            var procolDefinitions = await context.ProtocolDefinitionRepository.GetAllAsync();
            // Each non-null file reference is replaced by the Id of a newly saved copy, while the
            // old file resource is left in place.
            foreach (var protocol in procolDefinitions.Data)
            {
                if (protocol.ReportFileId != null)
                {
                    protocol.ReportFileId = await updateFile((Guid)protocol.ReportFileId, protocol.Type, context);
                }
                if(protocol.VendorReportFileId != null)
                {
                    protocol.VendorReportFileId = await updateFile((Guid)protocol.VendorReportFileId, protocol.Type, context);
                }
                await context.ProtocolDefinitionRepository.EditAsync(protocol);
            }

            // The role grants run only after this commit, as separate calls that each receive the
            // context.
            await context.CommitAsync();
            await MissingRolePermissionsService.AddForAdminRole(context, new List<int>{ 501, 502, 503 });
            await MissingRolePermissionsService.AddForIssueAsigneePerson(context, new List<int>{ 501 });
        }

        /// <summary>
        /// Loads the file, fetching its content from disk when it lives in a file repository, and
        /// parses it as a UTF-8 FastReport template. It rebuilds the data sources for the protocol
        /// type, serialises the template back to UTF-8 and adds it as a new FileResource. The new
        /// Id is returned.
        /// </summary>
        private async Task<Guid> updateFile(Guid fileId, ProtocolType protocolType, DAOContext context)
        {
            var file = context.FileResourceRepository.Get(fileId);
            if(file.FileRepositoryId is not null)
            {
                file = await new FileResourceService(context).GetFileResourceFromDisk(file);
            }
            var reportString = Encoding.UTF8.GetString(file.Content);
            var report = new FastReport.Report();
            report.LoadFromString(reportString);
            // Clearing first removes every existing data source, so only the ones registered below
            // stay in the template.
            report.Report.Dictionary.DataSources.Clear();
            // Every protocol type gets Details; the branches below add the sources that belong to
            // the type.
            report.Report.RegisterData(new List<ProtocolDetailsDto>(), "Details");
            report.Report.GetDataSource("Details").Enabled = true;

            if (protocolType == ProtocolType.IssueProtocol)
            {
                report.Report.RegisterData(new List<IssueProtocolDto>(), "Issues", 4);
                report.Report.GetDataSource("Issues").Enabled = true;
            }
            else if(protocolType == ProtocolType.PersonProtocol)
            {
                report.Report.RegisterData(new List<PersonProtocolDto>(), "Person", 4);
                report.Report.GetDataSource("Person").Enabled = true;
            }
            else if (protocolType == ProtocolType.AssetProtocol)
            {
                // Asset protocols get both Assets and Persons, the only case with two extra
                // sources.
                report.Report.RegisterData(new List<AssetProtocolDto>(), "Assets", 4);
                report.Report.GetDataSource("Assets").Enabled = true;
                report.Report.RegisterData(new List<PersonProtocolDto>(), "Persons", 2);
                report.Report.GetDataSource("Persons").Enabled = true;
            }
            else
            {
                // Any other type value gets only Assets.
                report.Report.RegisterData(new List<AssetProtocolDto>(), "Assets", 4);
                report.Report.GetDataSource("Assets").Enabled = true;
            }
            // ReportResourceString is the edited template, so the saved bytes differ from the
            // source file's content.
            var bytes = Encoding.UTF8.GetBytes(report.ReportResourceString);
            var fileToSave = new FileResource();
            fileToSave.Id = Guid.NewGuid();
            fileToSave.DralaDexId = context.DralaDexId;
            fileToSave.Name = file.Name;
            fileToSave.ContentType = "application/octet-stream";
            fileToSave.ContentLength = bytes.Length;
            fileToSave.Content = bytes;
            var configuration = await context.Configuration.GetByKey(ConfigurationKey.SaveFileResourceOnDisk);
            var config = configuration.Data.FirstOrDefault();
            // The disk path is taken only when the stored value equals "True" exactly, as
            // true.ToString() produces, because string equality here is case-sensitive.
            if(config is not null && config.Value == true.ToString())
            {
                var fileRepositoryId = await new FileResourceService(context).SaveFileResourceOnDisk(fileToSave);
                // When no repository Id comes back, the content stays in the entity itself.
                if(fileRepositoryId.HasValue)
                {
                    fileToSave.FileRepositoryId = fileRepositoryId.Value;
                    fileToSave.Content = null;
                }
            }

            context.FileResourceRepository.Add(fileToSave);
            return fileToSave.Id;
            
        }
    }
}
