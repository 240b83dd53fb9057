namespace ServiceUI.Components
{
    /// <summary>
    /// Adds nothing to ServiceUIComponentBase; serves as the cash prompt's base class.
    /// </summary>
    public class InsertCashBase : ServiceUIComponentBase
    {
    }
}
