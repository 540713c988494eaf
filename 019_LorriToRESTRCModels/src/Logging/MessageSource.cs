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
        MailServer,
        // The names the service, its file watcher and the UI use for the same logs.
        RESTRCSvc = Service,
        RESTRCFSW = FileWatcher,
        WIPrimary = UserInterface,
        ADMIN = UserInterface
    }
}
