/*
 * Tests Settings.read and its setters directly against a random temporary file, without a
 * GameFolder. A missing file gives english and normal, and no file is written until a setter runs.
 * Setters and AddUnlocked write the file, so a fresh read sees every change. A malformed file
 * shows one message box and falls back to the defaults. Any stored value other than english or
 * normal reads as true.
 */
using System.IO;
using Xunit;

namespace TheBlackHeart.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own file name.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        [Fact]
        public void A_missing_file_gives_defaults_and_is_written_only_on_a_change()
        {
            Settings settings = Settings.read(file);
            Assert.Equal(new[] { "english", "normal" }, new[] { settings.Language, settings.Difficulty });
            Assert.Empty(settings.Unlocked);
            Assert.False(File.Exists(file));

            // The file appears after this setter call, even though false does not select hard.
            settings.setDifficulty(false);
            Assert.True(File.Exists(file));
            File.Delete(file);
        }

        [Fact]
        public void A_change_is_written_and_read_back_whole()
        {
            Settings settings = Settings.read(file);
            // True selects spanish and hard, as the read-back below checks.
            settings.setLanguage(true);
            settings.setDifficulty(true);
            settings.AddUnlocked("first");
            settings.AddUnlocked("second");

            // A second read from the same path must see both settings and the unlocked codes, in
            // the order they were added.
            Settings back = Settings.read(file);
            Assert.Equal(new[] { "spanish", "hard" }, new[] { back.Language, back.Difficulty });
            Assert.Equal(new[] { "first", "second" }, back.Unlocked);
            File.Delete(file);
        }

        [Fact]
        public void A_malformed_file_says_so_and_gives_defaults()
        {
            // The text breaks off in the middle of a closing tag, so the XML cannot be parsed.
            File.WriteAllText(file, "<tbhSettings><language>spanish</lang");
            Settings settings = null;
            // The error is a modal message box, so the read runs inside Boxes, which closes it and
            // counts exactly one.
            Assert.Single(GameFolder.Boxes(() => settings = Settings.read(file)));
            Assert.Equal(new[] { "english", "normal" }, new[] { settings.Language, settings.Difficulty });
            File.Delete(file);
        }

        [Fact]
        public void Values_other_than_english_or_normal_read_as_spanish_and_hard()
        {
            // French and easy are neither english nor normal.
            File.WriteAllText(file, "<tbhSettings><language>French</language><difficulty>easy</difficulty></tbhSettings>");
            Settings settings = Settings.read(file);
            Assert.True(settings.getLanguage());
            Assert.True(settings.getDifficulty());
            File.Delete(file);
        }
    }
}
