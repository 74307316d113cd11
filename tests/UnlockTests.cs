/*
 * Tests entering codes on the Unlock tab. GameFolder.Point replaces Actions' private hash tables
 * with SHA1 hashes of codes such as art0 to art20 or char0 to char5, so the tests know which codes
 * are valid, and Dispose puts the real tables back. An artwork code extracts
 * files/etc/gallery_1.dat into gallery and reports how many codes remain. A character code counts
 * toward six, and select.def changes only once all six are saved. Repeated, unknown and empty
 * entries are refused.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace TheBlackHeart.Tests
{
    /// <summary>The real codes are known only by their hashes: these tests point the tables at codes of their own.</summary>
    public class UnlockTests
    {
        /// <summary>
        /// For example, Codes("art", 3) gives art0, art1 and art2.
        /// </summary>
        private static string[] Codes(string prefix, int count)
        {
            return Enumerable.Range(0, count).Select(i => prefix + i).ToArray();
        }

        [Fact]
        public void A_new_artwork_code_in_capitals_is_extracted_saved_lower_cased_and_the_box_cleared()
        {
            using (GameFolder game = new GameFolder())
            {
                game.Point("artworkHashes", Codes("art", 21));
                File.WriteAllText("picture.txt", "artwork");
                // 7za's -p switch sets the archive password to art0, the same code that is typed
                // below in capitals.
                GameFolder.Run("7za", "a -t7z -bd -part0 files/etc/gallery_1.dat picture.txt");
                game.Show();
                game.Click("button4");
                TextBox box = game.Find<TextBox>("text_unlock");
                box.Text = "ART0";

                // Control.OnKeyDown is protected, so reflection invokes it with Enter to run the
                // box's key handler as if the key had been pressed. 21 codes minus the one just
                // saved leaves 20.
                Assert.Equal(new[] { "Code Accepted!: New piece of artwork unlocked!\nPlay in other combinations to unlock more: 20 more avaiblable." },
                             GameFolder.Boxes(() => typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                                                                  .Invoke(box, new object[] { new KeyEventArgs(Keys.Enter) })));
                // The code typed as ART0 is stored as art0, and the box is cleared.
                Assert.Equal(new[] { "art0" }, Settings.read("files/settings.xml").Unlocked);
                Assert.Equal("", box.Text);
                // WaitFor polls for up to ten seconds until the extracted file appears in gallery.
                Assert.Equal("artwork", GameFolder.WaitFor("gallery/picture.txt"));
            }
        }

        [Fact]
        public void A_repeated_artwork_code_says_so_and_says_all_once_every_code_is_saved()
        {
            using (GameFolder game = new GameFolder())
            {
                game.Point("artworkHashes", Codes("art", 21));
                game.Show();
                // Saving art2 to art20 in advance marks 19 of the 21 codes, leaving only art0 and
                // art1.
                foreach (string code in Codes("art", 21).Skip(2))
                    Form1.settings.AddUnlocked(code);

                // art0 leaves one code; art0 again is a repeat; art1 completes all 21; art1 again
                // then gets the all-entered message instead of the repeat message.
                Assert.Equal(new[] { "Code Accepted!: New piece of artwork unlocked!\nPlay in other combinations to unlock more: One more avaiblable.",
                                     "Nu-Uh!: You already entered that code.",
                                     "Code Accepted!: New piece of artwork unlocked!\nCongratulations, you unlocked all pieces of artwork!",
                                     "Nu-Uh!: You already entered all artwork codes." },
                             game.Unlock("art0", "art0", "art1", "art1"));
            }
        }

        [Fact]
        public void The_sixth_character_code_unlocks_the_character_in_select_def()
        {
            using (GameFolder game = new GameFolder())
            {
                game.Point("characterHashes", Codes("char", 6));
                game.Show();

                // Seven entries: the six codes in order, then char5 again as a repeat.
                var boxes = game.Unlock(Codes("char", 6).Concat(new[] { "char5" }).ToArray());
                // After char0, five codes remain, and only this first box adds the hint.
                Assert.Equal("Code Accepted!: Code accepted. Five more to go.\nHint: Play with other characters to get more!", boxes[0]);
                Assert.Equal("Code Accepted!: Code accepted. One more to go.", boxes[4]);
                Assert.Equal("Code Accepted!: Congratulations, you unlocked Final as playable character!", boxes[5]);
                Assert.Equal("Nu-Uh!: You already entered that code.", boxes[6]);
                Assert.Equal(Codes("char", 6), Settings.read("files/settings.xml").Unlocked);
                // The sixth code rewrites select.def as the English select file, with 1;;;;
                // replaced by the final character's entry.
                Assert.Equal(File.ReadAllText("files/etc/select-EN.def").Replace("1;;;;", "final/final-eng,stages/caos-eng.def,order = 10"),
                             File.ReadAllText("files/data/select.def"));
            }
        }

        [Fact]
        public void An_unknown_code_or_an_empty_box_is_refused()
        {
            using (GameFolder game = new GameFolder())
            {
                game.Show();
                // An unknown code and an empty box are refused in the same way.
                var boxes = game.Unlock("no such code", "");
                Assert.Equal(2, boxes.Count);
                Assert.All(boxes, box => Assert.StartsWith("Nu-Uh!: Invalid code...", box));
                Assert.Empty(Form1.settings.Unlocked);
                // A refused code saves nothing, so the settings file is never created.
                Assert.False(File.Exists("files/settings.xml"));
            }
        }
    }
}
