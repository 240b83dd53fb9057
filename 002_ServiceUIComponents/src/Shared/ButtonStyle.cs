namespace ServiceUI.Components.Shared
{
    /// <summary>
    /// How a DravezaButton is drawn: Filled puts the colour on the background, Circle rounds it.
    /// </summary>
    public enum ButtonStyle
    {
        None,
        Filled,
        Outlined,
        Circle
    }
}
