namespace ServiceUI.Services.Configuration
{
    /// <summary>
    /// Returns the keyboard layout that has the given name.
    /// </summary>
    public interface IKeyboardLayouts
    {
        KeyboardLayout GetKeyboardLayout(string name);

    }
}
