namespace LorriTo.REST.RC.Resources
{
    /// <summary>
    /// Strings of the server connection (019's DWConnection). No class of this name survived; it has the
    /// shape of the other resource classes here, its values are in dwMethods.resx.
    /// </summary>
    public class dwMethods
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal dwMethods()
        {
        }

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("LorriTo.REST.RC.Resources.dwMethods", typeof(dwMethods).Assembly);
                }
                return resourceMan;
            }
        }

        public static string failToConnect
        {
            get
            {
                return ResourceManager.GetString("failToConnect");
            }
        }
    }
}
