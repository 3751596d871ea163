/*
 * Lists the kinds of work an agent action can carry. Each parameter class reports one of these
 * values through its ActionType override.
 */
namespace Pelbefen.Shared;
public enum AgentActionType {
    DistributeAndInstallMsiPackage,
    DistributeAndInstallMspHotfix,
    DistributeAndExecuteExecutableFile,
    DistributeAndExecuteBatchFile,
    DistributeAndExecutePowerShellScript,
    DistributeAndImportRegFile,
    DistributeFiles,
    InvokeCMD,
    UpdateWindowsServiceState,
    CloseWindowsProcess,
    SendNotification,
    InvokePelbefenScan
}
