namespace ServiceUI.Components
{
    /// <summary>
    /// Has no members besides an empty Execute, so it adds no logic.
    /// </summary>
    public class _Imports
    {
        protected void Execute()
        {
        }
    }
}
