namespace draveza.launcher
{
    /// <summary>
    /// This type has no members, so an instance carries no state.
    /// </summary>
    public class ActionHotfolder
    {
    }
}
