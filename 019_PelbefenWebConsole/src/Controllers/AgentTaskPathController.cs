/*
 * Serves the pages for viewing and editing agent task paths and their connector settings. Path
 * reads a stored path through apiContext and shows it, but returns the editable partial when the
 * posted hash no longer matches the stored definition. Add wraps a new config and sends it through
 * Update, which validates it and saves it through the API. On success Update redirects to Path;
 * otherwise it re-renders the EditPath partial. AddConnection likewise sends a fresh spec through
 * UpdateConnection, which pairs it with the list of connectors fetched from the API.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Extensions;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.AgentInventory.AgentTaskPath;
using Pelbefen.Web.Console.Models.Navigation;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.Console.Services.Navigation;
using Pelbefen.Web.DTO;
using Kendo;
using Newtonsoft.Json.Linq;
using Flurl.Util;

namespace Pelbefen.Web.Console.Controllers
{
    [Route("{controller}")]
    public class AgentTaskPathController : HorizonController
    {
        /// <summary>
        /// Rows starts as an empty list rather than null, so the grid view receives zero rows on
        /// first load.
        /// </summary>
        public ActionResult Index()
        {

            var model = new AgentTaskPathGridVM()
            {
                Rows = new List<AgentTaskPathRowVM>()
            };
            return View(model);
        }
        public async Task<ActionResult> Path(Specificator<AgentTaskPathSpec> specificator, int? page, int? pageSize, string sortField, bool? isAscending)
        {
            // Without a posted spec there is nothing to look up, so the request goes back to the
            // grid without any API call.
            if (specificator.Instance == null)
            {
                return RedirectToAction("index");
            }

            // The stored path is always read fresh by Id; the posted Instance only supplies the
            // key, while the specificator carries the hash it was last seen with.
            var result = await apiContext.AgentTaskPath.Read(specificator.Instance.Id);
            var model = result.Instance.ToViewModel();
            // A hash mismatch means the caller's copy differs from the stored definition, so the
            // editor partial is returned for the posted spec instead of the stored view. For
            // example, a specificator posted with HashCode 17 against a stored definition hashing
            // to 42 ends in EditPath, while 42 against 42 falls through to the view.
            if (specificator.HashCode != model.Definition.HashCode)
            {
                return EditPath(specificator, null);
            }
            // Copies the stored hash onto the posted instance; after the check above this equals
            // the specificator's own hash.
            specificator.Instance.HashCode = model.Definition.HashCode;

            return View(model);
        }
        /// <summary>
        /// Returns the editable path partial. When no Instance is posted, it builds a starter
        /// query: a root node holding one group node with four leaves. The first leaf is a constant
        /// operand of 3.0 in reverse direction. The other three are forward input operands, each
        /// bound to a float column on the server side of the queue, with the same string used as
        /// both column name and variable name.
        /// </summary>
        public ActionResult EditPath(Specificator<AgentTaskPathSpec> specificator, int? errors)
        {

            var dto = specificator.Instance ?? new DTO.SettingsTemplates.Devices.Graph.AgentTaskPathSpec()
            {
                Query = new OperationNodeData()
                {
                    Nodes = new List<OperationNodeData>()
                    {
                        new OperationNodeData()
                        {
                         // The leaves carry Nodes = null and Composite = false; only the group and
                         // root levels hold child lists.
                         Nodes = new List<OperationNodeData>()
                         {
                            new OperationNodeData()
                            {
                                Composite = false,
                                RawValue = 0.0000005f,
                                Nodes = null,
                                Index = 0,
                                TakeChildren = 0,
                                Operator = null,
                                Value = new OperandValue()
                                {
                                    Constant = 3.0f,
                                    Direction = RouteLink.Reverse
                                }
                            },
                            new OperationNodeData()
                            {
                                Composite = false,
                                RawValue = 123,
                                Nodes = null,
                                Index = 1,
                                TakeChildren = 0,
                                Operator = null,
                                Value = new OperandValue()
                                {
                                    Input = new ModelInputValues()
                                    {
                                        Queue = new Pelbefen.Web.DTO.SettingsTemplates.Common.Directivity()
                                        {
                                            Client = null,
                                            Server = new Pelbefen.Web.DTO.SettingsTemplates.Common.Definitions.Columns.RawColumnDefinition()
                                            {
                                                Name = "Wer4723, credit: 1257",
                                                AvailableDataTypes = new List<DataColumns>()
                                                {
                                                    DataColumns.Float
                                                },
                                                DataType = DataColumns.Float
                                            }
                                        },
                                        VariableName = "Wer4723, credit: 1257",
                                        Property = "Value"
                                    },
                                    Direction = RouteLink.Forward
                                }
                            },
                             new OperationNodeData()
                            {
                                Composite = false,
                                RawValue = 123,
                                Nodes = null,
                                Index = 1,
                                TakeChildren = 0,
                                Operator = null,
                                Value = new OperandValue()
                                {
                                    Input = new ModelInputValues()
                                    {
                                        Queue = new Pelbefen.Web.DTO.SettingsTemplates.Common.Directivity()
                                        {
                                            Client = null,
                                            Server = new Pelbefen.Web.DTO.SettingsTemplates.Common.Definitions.Columns.RawColumnDefinition()
                                            {
                                                Name = "Wer4723, credit: 1257",
                                                AvailableDataTypes = new List<DataColumns>()
                                                {
                                                    DataColumns.Float
                                                },
                                                DataType = DataColumns.Float
                                            }
                                        },
                                        VariableName = "Wer4723, credit: 1257",
                                        Property = "Value"
                                    },
                                    Direction = RouteLink.Forward
                                }
                            },
                            new OperationNodeData()
                            {
                                Composite = false,
                                RawValue = 123,
                                Nodes = null,
                                Index = 1,
                                TakeChildren = 0,
                                Operator = null,
                                Value = new OperandValue()
                                {
                                    Input = new ModelInputValues()
                                    {
                                        Queue = new Pelbefen.Web.DTO.SettingsTemplates.Common.Directivity()
                                        {
                                            Client = null,
                                            Server = new Pelbefen.Web.DTO.SettingsTemplates.Common.Definitions.Columns.RawColumnDefinition()
                                            {
                                                Name = "Wer4723, credit: 1258",
                                                AvailableDataTypes = new List<DataColumns>()
                                                {
                                                    DataColumns.Float
                                                },
                                                DataType = DataColumns.Float
                                            }
                                        },
                                        VariableName = "Wer4723, credit: 1258",
                                        Property = "Value"
                                    },
                                    Direction = RouteLink.Forward
                                }
                            }
                         },
                            RawValue = 0f,
                            Index = null,
                            TakeChildren = 0,
                            Operator = null,
                            Value = null,
                        }
                    },

                    RawValue = 0f,
                    Index = null,
                    TakeChildren = 0,
                    Operator = null,
                    Value = null,
                }


            };

            // The second argument is true only when the specificator carries no Id, which marks
            // the partial as creating rather than editing.
            var model = new EditAgentTaskPathVM(dto, specificator.Id == null);
            return PartialView("~/Views/Partial/AgentTaskPath/EditablePath.cshtml", model);
        }
     
        /// <summary>
        /// Gives the new config Id 0 and a hash computed by Ciphering.IndexValueIndependantHash
        /// over the config, then goes through Update's validation and save unchanged.
        /// </summary>
        public async Task<ActionResult> Add(DTO.SettingsTemplates.Devices.Graph.AgentTaskPathSpec? config)
        {
            return await Update(new Specificator<AgentTaskPathSpec>(0, config) { HashCode = Pelbefen.Web.Console.Database.Ciphering.IndexValueIndependantHash(config) });
        }
        /// <summary>
        /// Checks run in a fixed order and the first failure wins: model binding state, then a
        /// present Query, then a Capture with a positive IntervalId. Each failure re-renders the
        /// editor for the posted spec and nothing is sent to the API. The errors argument is the
        /// hash code of a freshly built message list.
        /// </summary>
        public async Task<ActionResult> Update(Specificator<AgentTaskPathSpec> specificator)
        {
            if (!ModelState.IsValid)
            {
                return EditPath(specificator, new List<string>
                    {
                        "Reinitialize path",
                        "Model state is invalid"
                    }.GetHashCode());
            }
            if (specificator.Instance.Query == null)
            {
                return EditPath(specificator, new List<string>
                    {
                        "Reinitialize path",
                        "Definition is invalid"
                    }.GetHashCode());
            }
            // A Capture with IntervalId 0 or below is rejected just like a missing Capture;
            // IntervalId 1 passes.
            if (specificator.Instance.Capture == null || specificator.Instance.Capture.IntervalId <= 0)
            {
                return EditPath(specificator, new List<string>
                    {
                        "Reinitialize path",
                        "Capture definition is invalid"
                    }.GetHashCode());
            }

            // Reached only once all three checks pass; the save sends the specificator's Id
            // together with the posted Instance.
            var success = await apiContext.AgentTaskPath.Update(specificator.Id, specificator.Instance);
            // On success the browser goes to the Path action for the same id, so the page is
            // rebuilt from the stored copy. Otherwise InitializeProcessListStatusFlagResponse
            // turns the API result into a status response, and its hash code is handed to the
            // editor.
            if (IsApiSuccessResult(success))
            {
                return RedirectToAction("path", new
                {
                    id = specificator.Id
                });
            }
            else
            {
                return EditPath(specificator, InitializeProcessListStatusFlagResponse(success).GetHashCode());
            }
        }


        #region EditConnection
        /// <summary>
        /// Builds a connection form from only a name: Synchronized is set, Definition and
        /// Description are null and ConnectorId is 0.
        /// </summary>
        public async Task<ActionResult> AddConnection(string? name)
        {
            return await UpdateConnection(new Specificator<AgentTaskPathSpec>()
            {
                Instance = new AgentTaskPathSpec()
                {
                    Name = name,
                    Synchronized = true,
                    Definition = null,
                    Description = null,
                    ConnectorId = 0
                }
            });
        }
        /// <summary>
        /// Fetches every connector from the API on each call and passes them as Data. The boolean
        /// marks a new entry when the specificator's Id is null.
        /// </summary>
        public async Task<ActionResult> UpdateConnection(Specificator<AgentTaskPathSpec> specificator)
        {
            var connectors = await apiContext.AgentConnector.List();
            var model = new EditPartialAgentTaskPathConnectionsDataTagVM(specificator.Instance, specificator.Id == null)
            {
                Data = connectors.Instances.ToList()
            };
            return PartialView("~/Views/Partial/_EditPartial.cshtml", model);
        }
        #endregion 

       

    }
}
