using System;

namespace SBO.UI.FormCommands.Attributes
{
    /// <summary>
    /// Names a command that opens a form; put on the method that runs it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandAttribute : Attribute
    {
        public CommandAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
