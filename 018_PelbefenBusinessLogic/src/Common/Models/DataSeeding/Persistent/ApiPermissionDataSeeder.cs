/*
 * Builds permission records from the application's authorized API endpoints. It reads a stored
 * route-to-code map from configuration, builds an EndpointTree from the API explorer's
 * descriptions, and gives each node its stored code or the next free one. It then adds or edits
 * the matching Permission rows, linking each to its parent's entry. The updated map is saved back
 * so a route keeps its code on later runs. Permissions with codes above 999999 that no current
 * node produced are removed along with their role links.
 */
using Microsoft.AspNetCore.Mvc.ApiExplorer;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models.Permissions;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Domain.Entities.Permissions;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding.Persistent
{
    public class ApiPermissionDataSeeder : IDataSeederWithDependencies
    {
        public async Task SeedDataAsync(DAOContext context, IServiceProvider serviceProvider)
        {
                    
            // New codes start at 1000000 when the map is empty, which puts them above the root's
            // fixed 999999 and inside the range the final cleanup considers.
            int apiPermissionCode = 1000000;
            Dictionary<string, int> routeMap = null;

            // The configuration row is created and committed when missing, so the map can be
            // written into it with an edit at the end.
            var mapConf = (await context.Configuration.GetByKey(ConfigurationKey.ApiRouteMap)).Data?.FirstOrDefault();
            if(mapConf == null)
            {
                mapConf = new Configuration() { Key = ConfigurationKey.ApiRouteMap };
                await context.Configuration.AddAsync(mapConf);
                await context.CommitAsync();
            }


            try
            {
                // A value that fails to parse is ignored; with the fallback below, every route
                // then gets a fresh code.
                routeMap = JsonConvert.DeserializeObject<Dictionary<string, int>>(mapConf.Value);
            }
            catch { }
            routeMap ??= new Dictionary<string, int>();

            if (routeMap.Any())
            {
                // Numbering continues after the highest stored code; stored values 1000000 to
                // 1000004 make the next code 1000005.
                apiPermissionCode = routeMap.Values.Max() + 1;
            }
            

            // Only the first description group is read, and endpoints whose metadata string equals
            // "AllowAnonymous" are dropped. The HTTP method becomes a last segment, so
            // "api/users/{id}" with GET yields route "api/users/{id}/GET" and a leaf named "GET".
            var endpoints = serviceProvider.GetService<IApiDescriptionGroupCollectionProvider>().ApiDescriptionGroups.Items.First().Items.ToList()
                .Where(x => !x.ActionDescriptor.EndpointMetadata.Any(a => a.ToString() == "AllowAnonymous"))
                .Select(x =>
                {
                    if (x.HttpMethod != null)
                    {
                        return new EndpointTree(x.RelativePath + "/" + x.HttpMethod, null) { HttpMethod = x.HttpMethod };
                    }
                    return new EndpointTree(x.RelativePath ?? "", null);
                }).ToList();

            endpoints.RemoveAll(x => x.Route.ToLower().StartsWith("api/core/sessions"));
            var root = new EndpointTree("api", null) { Code = 999999 }; 
            // Grouping starts at segment 1 because segment 0 is covered by this root.
            root.BuildTree(endpoints);


            // The root is visited as well and receives a map entry and a sequential code, which is
            // why its code is set back to 999999 afterwards.
            root.Traverse(x =>
            {
                if (routeMap.TryGetValue(x.Route, out var val))
                {
                    x.Code = val;
                }
                else
                {
                    x.Code = apiPermissionCode;
                    routeMap.Add(x.Route, x.Code);
                    apiPermissionCode++;
                }
                

            });

            root.Code = 999999;

            var permissionCodes = new List<int>();
            
            var existingPermissions = (await context.Permissions.GetAllAsNoTracking()).Data;

            // The traversal visits parents before children, and new permissions are appended to
            // existingPermissions, so each child's parent lookup can find its parent's entry.
            await root.TraverseAsync(async endpoint =>
            {
                var permission = existingPermissions.FirstOrDefault(x => x.Code == endpoint.Code);
                permissionCodes.Add(endpoint.Code);
                if (permission == null)
                {
                    var perm = new Permission(endpoint.Code, endpoint.Name, endpoint.Route);

                    if (endpoint.Parent != null)
                    {
                        perm.ParentId = existingPermissions.FirstOrDefault(x => x.Code == endpoint.Parent.Code)?.Id;

                    }
                    existingPermissions.Add(perm);

                    await context.Permissions.AddAsync(perm);
                    return;
                }
                // A record is skipped only when it already has a parent; a record with a null
                // ParentId, such as the root's, is edited on every run.
                if (permission.Name == endpoint.Name && permission.Code == endpoint.Code && permission.ParentId != null)
                {
                    return;
                }
                permission.Name = endpoint.Name;
                permission.Code = endpoint.Code;
                if (endpoint.Parent != null)
                {
                    permission.ParentId = existingPermissions.FirstOrDefault(x => x.Code == endpoint.Parent.Code)?.Id;

                }
                await context.Permissions.EditAsync(permission);
            });
            await context.CommitAsync();

            mapConf.Value = JsonConvert.SerializeObject(routeMap);
            await context.Configuration.EditAsync(mapConf);
            await context.CommitAsync();


            // Any stored code above 999999 that this run did not produce belongs to a route that
            // no longer exists.
            var cleaning = (await ((ReadDAORepository<Permission, PermissionEF>)context.Permissions).GetAllAsync()).Data.Where(x=>x.Code > 999999 ).Where(x => !permissionCodes.Any(ar => ar == x.Code)).ToList();

            await context.Permissions.RemoveWithRolePermissionsByIds(cleaning.ConvertAll(x => x.Id));
            await context.CommitAsync();
        }

        public class EndpointTree
        {
            /// <summary>
            /// Empty segments are dropped and the rest rejoined, so "api//users/" becomes
            /// "api/users" with Name "users".
            /// </summary>
            public EndpointTree(string route, EndpointTree parent)
            {
                Parent = parent;

                this.RouteSegments = route.Split('/', StringSplitOptions.RemoveEmptyEntries).ToList();
                Route = string.Join('/', RouteSegments);
                Name = RouteSegments.Last();
            }
            public EndpointTree Parent { get; set; }
            public string HttpMethod { get; set; }
            public string Name { get; set; }
            public string Route { get; set; }
            public List<string> RouteSegments { get; set; }
            public List<EndpointTree> Children { get; set; } = new List<EndpointTree>();
            public int Code { get; set; }

            /// <summary>
            /// Copies this node and all its descendants recursively into a Permission tree.
            /// </summary>
            public Permission ToPermission()
            {
                Permission entity = new Permission(this.Code, this.Name, Route) { Children = new() };

                foreach (var child in Children)
                {
                    entity.Children.Add(child.ToPermission());
                }
                return entity;

            }

            /// <summary>
            /// Visits nodes depth-first, each node before its children.
            /// </summary>
            public void Traverse(Action<EndpointTree> action)
            {
                action(this);
                foreach (var child in Children)
                {
                    child.Traverse(action);
                }
            }
            public async Task TraverseAsync(Func<EndpointTree, Task> actionAsync)
            {
                await actionAsync(this);
                foreach (var child in Children)
                {
                    await child.TraverseAsync(actionAsync);
                }
            }

            /// <summary>
            /// Groups the endpoints by the segment at the given index and makes a child for each
            /// distinct value, then recurses one segment deeper. Endpoints with no segment at that
            /// index are left out. For example, "api/users/GET" and "api/users/{id}/GET" both group
            /// under "users", which creates child "api/users". That child then splits at segment 2
            /// into "GET" and "{id}".
            /// </summary>
            public EndpointTree BuildTree(List<EndpointTree> avalaibleEndpoints, int segment = 1)
            {
                var segmentsGroups = avalaibleEndpoints.GroupBy(x => x.RouteSegments.ElementAtOrDefault(segment)).Where(x => x.Key != null).ToList();
                if (!segmentsGroups.Any())
                {
                    return this;
                }
                // We have leftover
                foreach (var seg in segmentsGroups)
                {
                    var child = new EndpointTree(Route + "/" + seg.Key, this);
                    if (seg.Count() > 0)
                    {
                        child.BuildTree(seg.ToList(), segment + 1);
                    }

                    Children.Add(child);

                }
                return this;
            }
        }
    }
}
