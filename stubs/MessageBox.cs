// Stand-in for System.Windows.Forms.MessageBox: WinForms runs only under Mono here, and MonoGame only on .NET,
// so the game's one WinForms call, MessageBox.Show(string), writes its message to standard error instead.
using System;

namespace System.Windows.Forms
{
    public static class MessageBox
    {
        public static void Show(string text)
        {
            Console.Error.WriteLine(text);
        }
    }
}
