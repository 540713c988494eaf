namespace LorriTo.REST.RC.Models.Logging
{
    /// <summary>
    /// Identifies which part of the application a log message came from.
    /// </summary>
    public enum MessageSource
    {
        UserInterface,
        Service,
        DetailLogging,
        FileWatcher,
        MailServer
    }
}
