/*
 * Tests drive the ALM and IDE event managers through their Send methods and record what subscribed
 * handlers receive. Each handler stores the phase, the argument fields and whether the sender was
 * the manager itself, and the assertions compare those records. The tests cover four things: the
 * order of the four ALM phases, derived argument types arriving unchanged, repeated and unmatched
 * subscriptions, and IDE trace events carrying a command, status and message. Handlers are removed
 * before the assertions run.
 */
namespace QuavaNex.VisualStudio.CATWSInterop.Tests
{
  using System;
  using System.Collections.Generic;
  using System.Reflection;
  using Xunit;

  /// <summary>
  /// Both managers are process-wide singletons, so every test stays in this one class (xunit runs
  /// a class's tests one at a time) and removes each handler it adds.
  /// </summary>
  public class EventManagerTests
  {
    /// <summary>
    /// The smallest IDosCommand C# allows: the library only hands the command on, never calls it.
    /// </summary>
    public class NoCommand : DispatchProxy
    {
      /// <summary>
      /// If anything called a member of the proxy, this exception would name that member and fail
      /// the test.
      /// </summary>
      protected override object Invoke(MethodInfo targetMethod, object[] args)
      {
        throw new NotSupportedException(targetMethod.Name);
      }
    }

    [Fact]
    public void AlmTransactionLifecycleReachesListenersInOrder()
    {
      var manager = AlmEventManager.Instance();
      var seen = new List<string>();
      // The expression s == manager renders as True when the sender is the manager instance
      // itself.
      EventHandler<AlmEventArgs> request = (s, e) => seen.Add($"Request {e.WorkspaceName} {e.TransactionId} {e.AlmCmdId} {s == manager}");
      EventHandler<AlmEventArgs> before = (s, e) => seen.Add($"Before {e.WorkspaceName} {e.TransactionId} {e.AlmCmdId} {s == manager}");
      EventHandler<AlmEventArgs> on = (s, e) => seen.Add($"On {e.WorkspaceName} {e.TransactionId} {e.AlmCmdId} {s == manager}");
      EventHandler<AlmAfterEventArgs> after = (s, e) => seen.Add($"After {e.WorkspaceName} {e.TransactionId} {e.AlmCmdId} {e.ReturnCode} {s == manager}");
      manager.RequestAlmCommand += request;
      manager.BeforeAlmCommand += before;
      manager.OnAlmCommand += on;
      manager.AfterAlmCommand += after;
      // The finally block detaches handlers even if a send throws, so later tests on the shared
      // instance see no stray listeners.
      try
      {
        // Two transactions with different workspaces, commands and return codes (0 and 8) show
        // that each phase carries its own data and that all four of the first transaction's events
        // come before the second's.
        foreach (var (ws, id, cmd, rc) in new[] { ("WS1", "T-1", AlmCommands.DevOpsSwitchTask, 0), ("WS2", "T-2", AlmCommands.DevOpsExecuteFactory, 8) })
        {
          var transaction = new AlmEventArgs(ws, id, cmd);
          manager.SendRequestEvent(transaction);
          manager.SendBeforeEvent(transaction);
          manager.SendOnEvent(transaction);
          manager.SendAfterEvent(new AlmAfterEventArgs(ws, id, cmd, rc));
        }
      }
      finally
      {
        manager.RequestAlmCommand -= request;
        manager.BeforeAlmCommand -= before;
        manager.OnAlmCommand -= on;
        manager.AfterAlmCommand -= after;
      }

      // Handlers are already removed here, so the list holds exactly the eight entries from the
      // loop.
      Assert.Equal(new[]
      {
        "Request WS1 T-1 DevOpsSwitchTask True", "Before WS1 T-1 DevOpsSwitchTask True",
        "On WS1 T-1 DevOpsSwitchTask True", "After WS1 T-1 DevOpsSwitchTask 0 True",
        "Request WS2 T-2 DevOpsExecuteFactory True", "Before WS2 T-2 DevOpsExecuteFactory True",
        "On WS2 T-2 DevOpsExecuteFactory True", "After WS2 T-2 DevOpsExecuteFactory 8 True",
      }, seen);
    }

    [Fact]
    public void TransactionKindsArriveWithTheirOwnData()
    {
      var manager = AlmEventManager.Instance();
      AlmEventArgs promoted = null;
      AlmAfterEventArgs acted = null;
      // Each handler keeps the received object itself, so its runtime type can be checked
      // afterwards.
      EventHandler<AlmEventArgs> on = (s, e) => promoted = e;
      EventHandler<AlmAfterEventArgs> after = (s, e) => acted = e;
      manager.OnAlmCommand += on;
      manager.AfterAlmCommand += after;
      try
      {
        // A derived AlmPromoteEventArgs goes out on the on phase, and the handler must get that
        // same type with its WorkItems string unchanged, separators included.
        manager.SendOnEvent(new AlmPromoteEventArgs("WS", "T-3", AlmCommands.DevOpsExecuteFactory, "12; 34,56"));
        // This constructor takes no workspace name, and the test expects WorkspaceName to come
        // back as an empty string.
        manager.SendAfterEvent(new AlmActionEventArgs("T-4", AlmCommands.DevOpsSwitchTask, @"C:\ws\a.cs", 3));
      }
      finally
      {
        manager.OnAlmCommand -= on;
        manager.AfterAlmCommand -= after;
      }

      Assert.Equal("12; 34,56", Assert.IsType<AlmPromoteEventArgs>(promoted).WorkItems);
      var action = Assert.IsType<AlmActionEventArgs>(acted);
      Assert.Equal(@"C:\ws\a.cs", action.ElementPath);
      Assert.Equal(3, action.ReturnCode);
      Assert.Equal("", action.WorkspaceName);
      Assert.Equal("T-4", action.TransactionId);
    }

    [Fact]
    public void ListenersAreAddedOnceAndRemovedCleanly()
    {
      var manager = AlmEventManager.Instance();
      var args = new AlmEventArgs("WS", "T-5", AlmCommands.DevOpsSwitchTask);
      int calls = 0;
      EventHandler<AlmEventArgs> handler = (s, e) => calls++;

      // Removing a handler that was never added, raising with no listener, and removing an unknown
      // lambda must all finish without throwing.
      manager.RequestAlmCommand -= handler;
      manager.SendRequestEvent(args);
      IDEEventManager.Instance().CmdTrace -= (s, e) => { };

      // Adding the same delegate twice still yields one call per raise, so calls goes from 0 to 1,
      // not 2.
      manager.RequestAlmCommand += handler;
      manager.RequestAlmCommand += handler;
      manager.SendRequestEvent(args);
      Assert.Equal(1, calls);

      // A single removal detaches the handler fully, so calls stays at 1.
      manager.RequestAlmCommand -= handler;
      manager.SendRequestEvent(args);
      Assert.Equal(1, calls);
    }

    [Fact]
    public void IdeCommandTraceCarriesCommandStatusAndMessage()
    {
      var manager = IDEEventManager.Instance();
      var command = DispatchProxy.Create<IDosCommand, NoCommand>();
      var seen = new List<IDEEventArgs>();
      EventHandler<IDEEventArgs> trace = (s, e) => { Assert.Same(manager, s); seen.Add(e); };
      manager.CmdTrace += trace;
      // The two-argument constructor is expected to default StepStatus to NA and Message to an
      // empty string, as asserted below.
      manager.SendEvent(new IDEEventArgs(command, cmdStatus.Start));
      manager.SendEvent(new IDEEventArgs(command, cmdStatus.Stop, stepStatus.KO, "exit 2"));
      manager.CmdTrace -= trace;
      // This Abort event is sent after unsubscribing, so seen must keep only the two earlier
      // entries.
      manager.SendEvent(new IDEEventArgs(command, cmdStatus.Abort));

      Assert.Equal(2, seen.Count);
      Assert.Same(command, seen[0].Command);
      Assert.Equal((cmdStatus.Start, stepStatus.NA, ""), (seen[0].Status, seen[0].StepStatus, seen[0].Message));
      Assert.Equal((cmdStatus.Stop, stepStatus.KO, "exit 2"), (seen[1].Status, seen[1].StepStatus, seen[1].Message));
    }
  }
}
