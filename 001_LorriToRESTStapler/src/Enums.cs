namespace LorriTo.REST.Stapler {
    /// <summary>
    /// What types of objects do we have here, staples, unknown, or other
    /// </summary>
    public enum ObjectType {
        /// <summary>
        /// Unknown Object Type
        /// </summary>
        None,
        /// <summary>
        /// Contains jobs to be processed
        /// </summary>
        StapleObject
    }

    /// <summary>
    /// What types of actions can we do here...
    /// </summary>
    public enum ActionType {
        /// <summary>
        /// Add A New StapleObject
        /// </summary>
        addPopup,
        /// <summary>
        /// Delete This Thing
        /// </summary>
        deletePopup,
        /// <summary>
        /// Copy Another StapleObject to this object
        /// </summary>
        copyPopup
    }
}
