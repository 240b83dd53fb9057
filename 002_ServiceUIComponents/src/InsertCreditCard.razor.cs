namespace ServiceUI.Components
{
    /// <summary>
    /// Adds nothing to ServiceUIComponentBase; serves as the card prompt's base class.
    /// </summary>
    public class InsertCreditCardBase : ServiceUIComponentBase
    {
    }
}
