/*
 * Delegate signature for handlers that receive ValueChangedEventArgs.
 */
#region Using Directives

using System.Drawing.Drawing2D;
using System.Windows.Forms;

#endregion

namespace Melvito.Controls
{
    public delegate void ValueChangedEventHandler(object sender, ValueChangedEventArgs e);
}
