/*
 * Shows a message box at most once, with its text decoded at run time from an encoded string
 * literal.
 */
using Magic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace TelteDex
{
  internal class StartupNotice
  {
    private static bool shown;

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ShowOnce()
    {
      if (StartupNotice.shown)
        return;
      // The flag is set before the box is shown, so any call made while it is open returns early.
      StartupNotice.shown = true;
      MessageBox.Show(DataEncoder.Decode3110("鳀鳁鳂鳑鳎鳅鳆鳑鳊鳉鳎鳍鳊鳏鳔鳘阡阞队阞阝陔陯陜陶陔陯陜阞雂雡雞阞霦霢霞霣"));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public StartupNotice()
    {
    }
  }
}
