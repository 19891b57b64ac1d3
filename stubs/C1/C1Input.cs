// Stand-in for the ComponentOne WinForms input controls (own code written from the callers):
// C1Button and C1TextBox are the plain WinForms Button and TextBox plus ISupportInitialize.
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.C1Input
{
    public class C1Button : Button, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class C1TextBox : TextBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }
}
