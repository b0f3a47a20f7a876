// Runs one ALM transaction through the shared AlmEventManager and prints what each listener gets.
// Usage: dotnet run --project example -- [WORKSPACE] [TRANSACTION_ID]
using System;
using QuavaNex.VisualStudio.CATWSInterop;

// Workspace and transaction id come from the first two command-line arguments, falling back to
// "WS_Default" and "T-1"; any further arguments are ignored.
string workspace = args.Length > 0 ? args[0] : "WS_Default";
string transactionId = args.Length > 1 ? args[1] : "T-1";

var manager = AlmEventManager.Instance();
// Handlers are attached before any Send call, since output comes only from these lambdas.
manager.RequestAlmCommand += (s, e) => Console.WriteLine($"RequestAlmCommand: {e.WorkspaceName} {e.TransactionId} {e.AlmCmdId}");
manager.BeforeAlmCommand += (s, e) => Console.WriteLine($"BeforeAlmCommand: {e.WorkspaceName} {e.TransactionId} {e.AlmCmdId}");
manager.OnAlmCommand += (s, e) => Console.WriteLine($"OnAlmCommand: {e.WorkspaceName} {e.TransactionId} {e.AlmCmdId}");
manager.AfterAlmCommand += (s, e) => Console.WriteLine($"AfterAlmCommand: {e.WorkspaceName} {e.TransactionId} {e.AlmCmdId} RC={e.ReturnCode}");

// One AlmEventArgs object is reused for the request, before and on phases, while the after phase
// needs its own AlmAfterEventArgs carrying a return code, here 0.
var transaction = new AlmEventArgs(workspace, transactionId, AlmCommands.DevOpsSwitchTask);
manager.SendRequestEvent(transaction);
manager.SendBeforeEvent(transaction);
manager.SendOnEvent(transaction);
manager.SendAfterEvent(new AlmAfterEventArgs(workspace, transactionId, AlmCommands.DevOpsSwitchTask, 0));
