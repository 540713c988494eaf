namespace LorriTo.Workflows.Classification.Models
{
    using System.ComponentModel;

    /// <summary>
    /// Type converter named by SecurityString; it converts as the base TypeConverter does.
    /// </summary>
    public class SecurityStringConverter : TypeConverter
    {
    }
}
