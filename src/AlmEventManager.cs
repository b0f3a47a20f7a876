//------------------------------------------------------------------------------
//
//  Shared Event Manager that aims at sending & being notified about
//  what is an Application Lifecyle transaction.
//
//  A transaction contains a workspace ID, a command ID, a unique transaction ID
//  and return value (RC)
//
//  An event is issued to notify every transacation.
//  Environment have to handle this event.
//  
//  Nb of event issued is :
//    RequestAlmCommand & BeforeAlmCommand : for command request & update timer
//    OnAlmCommand : when command outcome is being displayed
//    AfterAlmCommand : when transaction is over
//    
//------------------------------------------------------------------------------ 
//  
namespace QuavaNex.VisualStudio.CATWSInterop
{
  using System;
  using System.Linq;


  // Declaration of Request Event
  public class AlmEventArgs : EventArgs
  {
    private readonly string _workspaceName;
    private readonly string _id;
    private readonly AlmCommands _almCmdId;

    /// <summary>
    /// The transaction ID is stored as given; nothing here checks it for null or uniqueness.
    /// </summary>
    public AlmEventArgs(string wsName, string callId, AlmCommands adlCommand)
    {
      _workspaceName = wsName;
      _id = callId;
      _almCmdId = adlCommand;
    }

    public AlmCommands AlmCmdId
    {
      get { return _almCmdId; }
    }

    public string TransactionId
    {
      get { return _id; }
    }

    public string WorkspaceName
    {
      get { return _workspaceName; }
    }
  }
    
  public class AlmAfterEventArgs : AlmEventArgs
  {
    private readonly int _rc;
    
    /// <summary>
    /// Carries the return code of a finished transaction; AfterAlmCommand is the only event typed
    /// for it.
    /// </summary>
    public AlmAfterEventArgs(string workspace, string callId, AlmCommands adlcommand, int returnCode) : base(workspace, callId, adlcommand)
    {
      _rc = returnCode ;
    }
    
    public int ReturnCode
    {
      get { return _rc; }
    }
  }
    
  public class AlmActionEventArgs : AlmAfterEventArgs
  {
    private readonly string _elemPath;
    
    /// <summary>
    /// Action events are not tied to a workspace, so the workspace name is always the empty string.
    /// </summary>
    public AlmActionEventArgs(string callId, AlmCommands adlcommand, string elementPath, int returnCode) : base("", callId, adlcommand, returnCode)
    {
      _elemPath = elementPath ;
    }
    
    public string ElementPath
    {
      get { return _elemPath; }
    }
  }
    
  public class AlmPromoteEventArgs : AlmEventArgs
  {
    private readonly string _workItems;
    /// <summary>
    /// Work items are kept as one string exactly as passed, with no parsing.
    /// </summary>
    public AlmPromoteEventArgs(string workspace, string callId, AlmCommands adlCommand,string workItems):base(workspace,callId, adlCommand)
    {
      _workItems = workItems;
    }
    public string WorkItems
    {
      get { return _workItems; }
    }
  }

  public class AlmEventManager
  {
    
	/// <summary>
    /// Singleton implemention
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    public static AlmEventManager Instance()
    {
      // The instance is created once by the static field initializer, so every caller shares the
      // same subscriber lists.
      return _almeventmanager;
    }

    // Event for command being proposed to be executed
    event EventHandler<AlmEventArgs> _RequestALMCommand;
    public event EventHandler<AlmEventArgs> RequestAlmCommand
    {
      // Listeners will not register the listener twice
      add
      {
        // GetInvocationList throws on a null delegate, hence the null test first. Contains
        // compares delegates by target and method, so the same handler added twice stays
        // registered once.
        if (_RequestALMCommand == null || !_RequestALMCommand.GetInvocationList().Contains(value))
          _RequestALMCommand += value;
      }
      // Removing a handler that was never added leaves the list unchanged and does not throw.
      remove { _RequestALMCommand -= value; }
    }

    public void SendRequestEvent(AlmEventArgs args)
    {
      // Raising with no subscribers would throw NullReferenceException, so the event is only
      // raised when a handler exists. A handler that throws stops the handlers after it.
      if (_RequestALMCommand != null)
        _RequestALMCommand(this, args);
    }

    // Event for an command being executed
    event EventHandler<AlmEventArgs> _BeforeALMCommand;
    public event EventHandler<AlmEventArgs> BeforeAlmCommand
    {
      // Listeners will not register the listener twice
      add
      {
        if (_BeforeALMCommand == null || !_BeforeALMCommand.GetInvocationList().Contains(value))
          _BeforeALMCommand += value;
      }
      remove { _BeforeALMCommand -= value; }
    }
    public void SendBeforeEvent(AlmEventArgs args)
    {
      if (_BeforeALMCommand != null)
        _BeforeALMCommand(this, args);
    }
    
    // Event for an command being executed
    
    event EventHandler<AlmEventArgs> _OnALMCommand;
    public event EventHandler<AlmEventArgs> OnAlmCommand
    {
      // Listeners will not register the listener twice
      add
      {
        if (_OnALMCommand == null || !_OnALMCommand.GetInvocationList().Contains(value))
          _OnALMCommand += value;
      }
      remove { _OnALMCommand -= value; }
    }
    public void SendOnEvent(AlmEventArgs args)
    {
      if (_OnALMCommand != null)
        _OnALMCommand(this, args);
    }
    
    // Event for cmd full execution
    event EventHandler<AlmAfterEventArgs> _AfterALMCommand;
    public event EventHandler<AlmAfterEventArgs> AfterAlmCommand
    {
      add
      {
        // Same rule as the other events: a handler is added only if it is not already in the
        // invocation list.
        if (_AfterALMCommand == null || !_AfterALMCommand.GetInvocationList().Contains(value))
          _AfterALMCommand += value;
      }
      remove { _AfterALMCommand -= value; }
    }
    public void SendAfterEvent(AlmAfterEventArgs args)
    {
      if (_AfterALMCommand != null)
        _AfterALMCommand(this, args);
    }
    /// <summary>
    /// The private constructor keeps Instance() the only way to reach the manager.
    /// </summary>
    private AlmEventManager() { }
    static readonly AlmEventManager _almeventmanager = new AlmEventManager();
  }
}
