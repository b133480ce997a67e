/*
 * A ColorInfo that also carries an array of SubColors, which the colour panel groups under one
 * base entry.
 */
using System.Windows;
using Beetle.Sl.EditorControl.Core;

namespace Beetle.Sl.EditorControl.Controls
{
    public class ThemeColorInfo : ColorInfo
    {
        public ColorInfo[] SubColors { get; set; }
    }
}
