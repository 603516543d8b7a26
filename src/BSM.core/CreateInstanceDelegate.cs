namespace BSM.core
{
    /// <summary>
    /// This delegate must be used by all plugins to create job instances.
    /// </summary>
    /// <returns>A new job instance.</returns>
    public delegate IJob CreateInstanceDeletegate();
}
