// Stand-in for an inspector-button attribute: in the editor it shows a method as a button; it does nothing at run time.
using System;

[AttributeUsage(AttributeTargets.Method)]
public partial class ButtonAttribute : Attribute
{
    public string Name { get; }

    public ButtonAttribute(string name = null)
    {
        Name = name;
    }
}
