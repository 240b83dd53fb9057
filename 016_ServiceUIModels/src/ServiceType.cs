namespace ServiceUI.Models
{
    /// <summary>
    /// These values are explicit, so renumbering changes any stored or sent numbers.
    /// </summary>
    public enum ServiceType
    {
        Wash = 0,
        Dry = 1
    }

}
