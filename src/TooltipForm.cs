using System;
using System.Windows.Forms;

using static Diablo3Rank.Helper;

namespace Diablo3Rank
{
    /// <summary>
    /// Shows a tooltip page in an HTML view: an item's tooltip HTML, or the page a Skill builds.
    /// </summary>
    public partial class TooltipForm : Form
    {
        public TooltipForm(string html)
        {
            InitializeComponent();
            webBrowser.DocumentText = html;
        }

        public TooltipForm(Skill skill)
            : this(skill.Tooltip)
        {
        }
    }
}
