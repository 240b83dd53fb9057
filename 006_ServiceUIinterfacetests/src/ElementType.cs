namespace ServiceUI_interface_tests
{
    /// <summary>
    /// How Utils looks an element up: by id, by class name or by XPath.
    /// </summary>
    public enum ElementType
    {
        Id,
        Class,
        XPath
    }
}
