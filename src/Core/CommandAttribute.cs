/*
 * Marker attribute for command classes. It may appear only once per class and is not inherited by
 * subclasses.
 */
using System;

namespace Beetle.Sl.EditorControl.Core
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public class CommandAttribute : System.Attribute
    {
    }
}
