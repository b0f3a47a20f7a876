namespace QuavaNex.VisualStudio.CATWSInterop
{
  
// Enum declarations
  // Enum for DevOps Commands
  public enum AlmCommands
  {
    /// <summary>
    /// Command identifiers carried by every ALM transaction event.
    /// </summary>
    DevOpsSwitchTask
    ,DevOpsExecuteFactory
  }

}
