using System.Windows;

namespace LorriTo.REST.Stapler
{
    /// <summary>
    /// Interaction logic for App.xaml; Program.RunApp creates and runs it.
    /// </summary>
    public partial class App : Application
    {
    }
}
