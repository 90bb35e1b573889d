using System;
using System.Collections.Generic;
using System.Windows.Forms;

using static Diablo3Rank.Helper;

namespace Diablo3Rank
{
    /// <summary>
    /// Lists the saved profile lines (area,BattleTag,nickname) and adds new ones.
    /// </summary>
    public partial class ProfileEditForm : Form
    {
        public ProfileEditForm(List<string> profiles)
        {
            InitializeComponent();
            profileListBox.Items.AddRange(profiles.ToArray());
        }

        /// <summary>
        /// A profile is saved only after the server knows it. A wrong format or an unknown account
        /// is shown with its own message and nothing is saved.
        /// </summary>
        private void addButton_Click(object sender, EventArgs e)
        {
            try
            {
                string line = areaTextBox.Text + "," + tagTextBox.Text + "," + nickNameTextBox.Text;
                Profile profile = new Profile(line);
                profile.PopulateInformation();
                Helper.AddProfile(profile);
                profileListBox.Items.Add(line);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, this.Text);
            }
        }
    }
}
