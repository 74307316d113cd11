/*
 * Checks the difficulty and language buttons, which copy work files from files/etc over the game's
 * files and save the choice to files/settings.xml. Each of these tests switches twice, so both
 * directions are covered. The other tests check the error shown when a work file is missing and
 * check that Play starts the engine in files and waits for it to exit.
 */
using System.IO;
using Xunit;

namespace TheBlackHeart.Tests
{
    public class JobTests
    {
        [Fact]
        public void Hard_then_Normal_puts_each_characters_AI_in_place_and_saves_the_choice()
        {
            using (GameFolder game = new GameFolder())
            {
                game.Show();
                foreach (string choice in new[] { "hard", "normal" })
                {
                    game.Click("diff_" + choice);
                    // For hard, files/chars/shar-makai/shar-makai.cmd must equal
                    // files/etc/shar-makai-ai2.cmd; for normal, it must equal shar-makai-ai1.cmd.
                    // The same check runs for every character folder.
                    foreach (string dir in Directory.GetDirectories("files/chars"))
                    {
                        string name = Path.GetFileName(dir);
                        Assert.Equal(File.ReadAllText("files/etc/" + name + (choice == "hard" ? "-ai2.cmd" : "-ai1.cmd")),
                                     File.ReadAllText(dir + "/" + name + ".cmd"));
                    }
                    // Reading settings.xml back from disk shows that the choice was saved, not
                    // only held in memory.
                    Assert.Equal(choice, Settings.read("files/settings.xml").Difficulty);
                    Assert.True(game.Find<System.Windows.Forms.Button>("diff_" + choice).Font.Underline);
                }
            }
        }

        [Fact]
        public void Spanish_then_English_puts_the_language_files_in_place_and_saves_the_choice()
        {
            using (GameFolder game = new GameFolder())
            {
                game.Show();
                // The language buttons are in the group that button2 shows.
                game.Click("button2");
                foreach (string choice in new[] { "spanish", "english" })
                {
                    game.Click("lang_" + choice);
                    // fight, select and system are each replaced by the -SP or -EN copy from
                    // files/etc.
                    foreach (string file in new[] { "fight", "select", "system" })
                        Assert.Equal(File.ReadAllText("files/etc/" + file + (choice == "spanish" ? "-SP.def" : "-EN.def")),
                                     File.ReadAllText("files/data/" + file + ".def"));
                    Assert.Equal(choice, Settings.read("files/settings.xml").Language);
                    Assert.True(game.Find<System.Windows.Forms.Button>("lang_" + choice).Font.Underline);
                }
            }
        }

        [Fact]
        public void A_missing_work_file_says_so()
        {
            using (GameFolder game = new GameFolder())
            {
                // Only one AI file needed for hard is removed, and that alone is enough for the
                // switch to report a single error box.
                File.Delete("files/etc/shar-makai-ai2.cmd");
                game.Show();
                Assert.Equal(new[] { "Error!: Could not find workfiles. Did you run the launcher from the correct dir?" },
                             GameFolder.Boxes(() => game.Click("diff_hard")));
            }
        }

        [Fact]
        public void Play_runs_the_engine_in_files_and_returns_once_it_has_exited()
        {
            using (GameFolder game = new GameFolder())
            {
                // The script sleeps for a second before writing its working folder, so
                // files/played exists right after the click only if Play waited for the engine to
                // exit.
                game.Script("files/winmugen.exe", "sleep 1; pwd > played");
                game.Show();
                game.Click("button_play");
                // Trim removes the newline that pwd writes; the path shows the engine ran with
                // files as its working folder.
                Assert.Equal(game.Dir + "/files", File.ReadAllText("files/played").Trim());
            }
        }
    }
}
