namespace QuavaNex.VisualStudio.CATWSInterop
{
  
// Enum declarations
  // Enum for DevOps Commands
  /// <summary>
  /// Command identifiers carried by every ALM transaction event.
  /// </summary>
  public enum AlmCommands
  {
    DevOpsSwitchTask
    ,DevOpsExecuteFactory
  }

}
