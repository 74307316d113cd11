/*
 * Checks Form1's starting state and its tab switching by reading the fonts and visibility of named
 * controls in a GameFolder. GameFolder copies the game folder into a temporary working folder
 * before Form1 is shown. AssertTab checks the tab buttons and group boxes together: of the three
 * tab buttons only the named one is bold, and of the three group boxes only the named one is
 * visible.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace TheBlackHeart.Tests
{
    public class Form1Tests
    {
        private static void AssertTab(GameFolder game, string button, string group)
        {
            // The test name == button is true only for the chosen button, so one Assert checks
            // both that it is bold and that the other two are plain.
            foreach (string name in new[] { "button1", "button2", "button4" })
                Assert.Equal(name == button, game.Find<Button>(name).Font.Bold);
            foreach (string name in new[] { "group_diff", "group_lang", "group_unlock" })
                Assert.Equal(name == group, game.Find<GroupBox>(name).Visible);
        }

        [Fact]
        public void Start_marks_the_saved_choices_and_shows_the_difficulty_group()
        {
            using (GameFolder game = new GameFolder())
            {
                // The settings file is written before Show, so the new Form1 reads spanish and
                // hard at startup.
                File.WriteAllText("files/settings.xml", "<tbhSettings><language>spanish</language><difficulty>hard</difficulty></tbhSettings>");
                game.Show();

                Assert.True(game.Find<Button>("lang_spanish").Font.Underline);
                Assert.False(game.Find<Button>("lang_english").Font.Underline);
                Assert.True(game.Find<Button>("diff_hard").Font.Underline);
                Assert.False(game.Find<Button>("diff_normal").Font.Underline);
                // At startup the difficulty tab is active, with button1 bold and group_diff shown.
                AssertTab(game, "button1", "group_diff");
            }
        }

        [Fact]
        public void Each_tab_button_shows_its_own_group_alone()
        {
            using (GameFolder game = new GameFolder())
            {
                game.Show();
                // The clicks end on button1 to show that the form can switch back to the first
                // tab, not only away from it.
                game.Click("button2");
                AssertTab(game, "button2", "group_lang");
                game.Click("button4");
                AssertTab(game, "button4", "group_unlock");
                game.Click("button1");
                AssertTab(game, "button1", "group_diff");
            }
        }
    }
}
