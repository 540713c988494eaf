namespace ApplicationData
{
    /// <summary>
    /// Name and version of the stapler program, handed to the licence check when it starts; they
    /// make up the same module name the stapler service checks.
    /// </summary>
    public static class ApplicationData
    {
        public static string AppName { get; } = "NORSAREL DWH ST";
        public static string Version { get; } = "V7.0.0.0";
    }
}
