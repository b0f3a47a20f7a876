/*
 * Declares the contract for a runnable command: its identity and command line, captured output and
 * error text, exit code and elapsed time, trace buffers, and handlers for process output. It also
 * declares the enums that describe a command's execution context, its lifecycle status and the
 * status of a single step.
 */
using System.Text;
using System.Diagnostics;

namespace QuavaNex.VisualStudio.CATWSInterop
{
  #region Execution context
  public enum cmdEnvironment { AfterStart, AfterTckInit, AfterTckProfile, buildtime, runtime };
  #endregion

  #region Cmd interface
  public interface IDosCommand
  {
    string CommandName { get; }
    bool RegisterTrace { get; }
    string Command { get; set; }
    string CommandDescription { get; }
    long SpentElapseTime { get; set; }
    string Output { get; }
    string ErrorOutput { get; }
    int ExitCode { get; set; }
    bool EnableRestart { get; }
    bool CanBeKilled { get; }
    string Summary { get; set; }
    string UUId { get; set; }
    string WorkingPath { get; set; }
    bool IsModal { get; }
    string Errtrace { get; set; }    //for messages management
    StringBuilder Trace { get; set; }
    
    void ComputeResult();
    void ReadOutput(object value);
    /// <summary>
    /// These signatures match DataReceivedEventHandler, so an implementation's methods can be
    /// subscribed directly to a Process's OutputDataReceived and ErrorDataReceived events.
    /// </summary>
    void Process_OutputDataReceived(object sendingProcess, DataReceivedEventArgs outline);
    void Process_ErrorDataReceived(object sendingProcess, DataReceivedEventArgs outline);
    IDosCommand Clone();
    EnvDTE.OutputWindowPane OutputPane { get; }
    cmdEnvironment ExecEnvironment { get; }  //execution context
    bool SilentError { get; }
  }
  #endregion

  #region IDE Event management

  // Enum declarations
  // Enum for Cmd Status
  public enum cmdStatus { Declare, Start, Progress, Abort, Stop };
  /// <summary>
  /// NA is the default step status that IDEEventArgs uses when a caller passes none.
  /// </summary>
  public enum stepStatus { OK, KO, Running, waiting, NA };
  #endregion
}
