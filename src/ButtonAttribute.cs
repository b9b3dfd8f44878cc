using System;

/// <summary>
/// Marks a method to show as a button with this name in the Inspector; at run time it changes
/// nothing.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class ButtonAttribute : Attribute
{
    public string name;

    public ButtonAttribute(string name)
    {
        this.name = name;
    }
}
