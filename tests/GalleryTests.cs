/*
 * Checks the gallery and movelist buttons on the Unlock tab. The gallery button must create the
 * gallery folder and pass its full path to explorer.exe. The movelist button must show an error
 * box when movelist.htm is missing.
 */
using System.IO;
using Xunit;

namespace TheBlackHeart.Tests
{
    public class GalleryTests
    {
        [Fact]
        public void View_Gallery_makes_the_folder_and_hands_it_to_explorer()
        {
            using (GameFolder game = new GameFolder())
            {
                // A script named explorer.exe in the working folder writes its first argument to a
                // file, so the path it received can be read back.
                game.Script("explorer.exe", "printf '%s' \"$1\" > explorer-argument");
                game.Show();
                game.Click("button4");
                // An empty list means the click showed no message box.
                Assert.Empty(GameFolder.Boxes(() => game.Click("button_gallery")));
                Assert.True(Directory.Exists("gallery"));
                // The script runs on its own, so WaitFor polls until it has written the argument
                // file.
                Assert.Equal(Actions.path + "gallery", GameFolder.WaitFor("explorer-argument"));
            }
        }

        [Fact]
        public void View_Movelist_without_the_file_says_so()
        {
            using (GameFolder game = new GameFolder())
            {
                File.Delete("movelist.htm");
                game.Show();
                Assert.Equal(new[] { "Error!: Could not find movelist file. Did you run the launcher from the correct dir?" },
                             GameFolder.Boxes(() => game.Click("button_movelist")));
            }
        }
    }
}
