using System;

namespace Beetle.Sl.EditorControl.Core
{
    /// <summary>
    /// Launch the class to the editor toolbar items 
    /// add attribute
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public class ToolBarItemAttribute
        : Attribute
    {
    }
}
