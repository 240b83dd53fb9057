namespace ServiceUI.Models.Order
{
    /// <summary>
    /// Record with value equality. Choice marks whether the customer selected the add-on.
    /// </summary>
    public record AddonChoice(string Name, bool Choice, decimal Price);
}
