/*
 * A single shared instance relays command progress to its listeners. A producer wraps an
 * IDosCommand, its status, an optional step status and a message in IDEEventArgs and calls
 * SendEvent. SendEvent then invokes every CmdTrace handler synchronously on the caller's thread.
 */
namespace QuavaNex.VisualStudio.CATWSInterop
{
  using System;
  using System.Linq;
  using CAT = QuavaNex.VisualStudio.CATWSInterop;

  // Declaration of Cmd Run Event
  public class IDEEventArgs : EventArgs
  {
    private readonly CAT.IDosCommand _cmd;
    private readonly CAT.cmdStatus _cmdStatus;
    private readonly CAT.stepStatus _stepStatus;
    
    private readonly string _message;

    /// <summary>
    /// Leaving out the last two arguments gives stepStatus.NA and an empty message, so the message
    /// is null only if a caller passes null.
    /// </summary>
    public IDEEventArgs(CAT.IDosCommand cmd, cmdStatus status, stepStatus stpSatatus = CAT.stepStatus.NA, string message = "")
    {
      _cmd = cmd;
      _cmdStatus = status;
      _message = message;
      _stepStatus = stpSatatus;
    }

    public CAT.IDosCommand Command
    {
      get { return _cmd; }
    }
    
    public CAT.cmdStatus Status
    {
      get { return _cmdStatus; }
    }
    
    public string Message
    {
      get { return _message; }
    }  
    
    public stepStatus StepStatus
    {
      get { return _stepStatus; }
    }    
    
  }
  
  public class IDEEventManager
  {
    
    private EventHandler<IDEEventArgs> _cmdTrace;
    
    [System.Diagnostics.DebuggerStepThrough]
    public static IDEEventManager Instance()
    {
      return _IDEEventManager;
    }    
    
	public event EventHandler<IDEEventArgs> CmdTrace
    {
    	 // Listeners will not register the listener twice
      add
      {
        // Delegates compare equal when they have the same method and target, so adding the same
        // handler again is ignored and one remove unsubscribes it.
        if (_cmdTrace == null || !_cmdTrace.GetInvocationList().Contains(value))
          _cmdTrace += value;
      }
      remove
      {if ( _cmdTrace != null ) _cmdTrace -= value;}
	}
    
	public void SendEvent(IDEEventArgs args)
    {
      if ( _cmdTrace != null)
      	_cmdTrace(this, args);
	}
    
    private IDEEventManager() { }
    
    /// <summary>
    /// The static readonly field creates the only instance once, and the private constructor stops
    /// other code from creating another.
    /// </summary>
    static readonly IDEEventManager _IDEEventManager = new IDEEventManager();
  }
}
