// Stand-in for the maker's message box control, which is not here: the error text goes to standard error.
using System;

namespace Controls.MessageBox
{
    public static class NovaMessageBox
    {
        public static void ShowError(string text)
        {
            Console.Error.WriteLine(text);
        }
    }
}
