namespace LorriTo.REST.RemoteCapture
{
    /// <summary>
    /// The remote-capture window's application: App.xaml starts the RemoteCapture window.
    /// </summary>
    public partial class App
    {
    }
}
