public enum CheckBoxType
{
    /// <summary>
    /// selected is 0, so a default value reads as selected.
    /// </summary>
    selected,
    uncheck,
    Part_of_the_selected
}
