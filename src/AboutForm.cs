/*
 * Builds the About dialog: a centred title label and an OK button.
 */
using System;
using System.Windows.Forms;

namespace Diablo3Rank
{
    public partial class AboutForm : Form
    {
        public AboutForm()
        {
            InitializeComponent();
        }
    }
}
