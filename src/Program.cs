/*
 * A launcher that keeps its settings in an XML file, checks typed unlock codes against stored
 * SHA-1 hashes, swaps game data files for language and difficulty, and starts the game or opens
 * its extras. Settings holds the saved state, and Actions reads and changes it through the static
 * Form1.settings instance. Every Settings change that goes through its setter methods is written
 * back to disk at once. When a code matches, Actions saves it, may extract a gallery archive, and
 * may rewrite the select file so the extra character slot appears.
 */
using System;
using System.Windows.Forms;
using System.IO;

using System.Xml;
using System.Xml.Serialization;

using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections.Generic;

using System.Diagnostics;


namespace TheBlackHeart
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new Form1());
		}
    }


    /// <summary>
    /// The saved launcher state, read and written with XmlSerializer. Only the three public
    /// properties reach the XML; the file path and the count cache are rebuilt after loading.
    /// </summary>
    [XmlRoot("tbhSettings")]
    public class Settings
    {
        /// <summary>
        /// True means Spanish for lang and hard for difficulty; the string properties map these
        /// flags to and from their XML text.
        /// </summary>
        private bool lang, difficulty;
        private string file;

        LinkedList<string> unlocked = new LinkedList<string>();
        /// <summary>
        /// Holds -1 while no count is stored; otherwise it holds the last count worked out by
        /// countUnlocked.
        /// </summary>
        private int unlockedCache = -1;

        [XmlElement("language")]
        public string Language
        {
            // Only the exact text "english" gives English; any other value, "English" included,
            // selects Spanish.
            set { lang = (value.CompareTo("english") == 0 ? false : true); }
            get { return (lang ? "spanish" : "english"); }
        }
        [XmlElement("difficulty")]
        public string Difficulty
        {
            // Only the exact text "normal" gives normal; any other value selects hard.
            set { difficulty = (value.CompareTo("normal") == 0 ? false : true); }
            get { return (difficulty ? "hard" : "normal"); }
        }
        [XmlElement("unlocked")]
        public string[] Unlocked
        {
            set
            {
                // A null array leaves the list as it is; otherwise the list is replaced in order,
                // duplicates included.
                if (value == null) return;
                unlocked.Clear();
                foreach (string s in value)
                    unlocked.AddLast(s);
            }
            get
            {
                string[] x = new string[unlocked.Count];
                unlocked.CopyTo(x, 0);
                return x;
            }
        }


        public Settings() { }
        public Settings(string file)
        {
            this.file = file;
        }

        /// <summary>
        /// A missing file gives defaults (English, normal, nothing unlocked) tied to that path, so
        /// the first setter call creates the file. Read errors and malformed XML are shown to the
        /// user and also give defaults.
        /// </summary>
        public static Settings read(string file)
        {
            if (!System.IO.File.Exists(file))
                return new Settings(file);

            try
            {
                XmlSerializer xmlSer = new XmlSerializer(typeof(Settings));
                using (TextReader reader = new StreamReader(file))
                {
                    Settings settings = (Settings)xmlSer.Deserialize(reader);
                    // The path is not part of the XML, so it is set again here; without it write
                    // would have no target.
                    settings.file = file;

                    return settings;
                }
            }
            catch (IOException e)
            {
                MessageBox.Show(e.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return new Settings(file);
            }
            catch (InvalidOperationException e)
            {
                MessageBox.Show(e.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return new Settings(file);
            }
        }

        /// <summary>
        /// Overwrites the whole file with the current state. Nothing is caught here, so write
        /// errors reach whoever called the setter.
        /// </summary>
        private void write()
        {
            XmlSerializer xmlSer = new XmlSerializer(typeof(Settings));
            TextWriter writer = new StreamWriter(file);
            
            xmlSer.Serialize(writer, this);
            writer.Close();
        }

        /// <summary>
        /// Unlike the Difficulty property used by the serializer, this method saves the change at
        /// once.
        /// </summary>
        public void setDifficulty(bool difficulty)
        {
            this.difficulty = difficulty;
            write();
        }

        public bool getDifficulty() { return this.difficulty; }

        public void setLanguage(bool lang)
        {
            this.lang = lang;
            write();
        }

        public bool getLanguage() { return this.lang; }


        public bool hasUnlocked(string str)
        {
            return unlocked.Contains(str);
        }
        public void AddUnlocked(string str)
        {
            // Clears the stored count first so the next countUnlocked call counts the new entry.
            unlockedCache = -1;
            unlocked.AddLast(str);
            write();
        }


        public int countUnlocked(string[] hashes)
        {
            return countUnlocked(hashes, false);
        }
        /// <summary>
        /// Counts saved entries whose hash is in hashes. Each saved entry counts at most once, but
        /// a string saved twice counts twice. With nocache the count is worked out again and not
        /// stored. The cache holds one number, not one per array, so a stored count is returned for
        /// whatever hashes is passed until AddUnlocked clears it.
        /// </summary>
        public int countUnlocked(string[] hashes, bool nocache)
        {
            int num = 0;
            if (nocache || unlockedCache == -1)
            {
                String myHash;
                foreach (String s in unlocked)
                {
                    myHash = Actions.SHA1(s);
                    foreach (String hash in hashes)
                        if (myHash.Equals(hash))
                        {
                            num++;
                            break;
                        }
                }

                if (!nocache)
                    unlockedCache = num;
            }
            else
                return unlockedCache;

            return num;   
        }
    }


    /// <summary>
    /// Static helpers that check unlock codes and change the game's files and processes, all
    /// relative to path.
    /// </summary>
    class Actions
    {
        /// <summary>
        /// Taken once from the working directory, with a trailing backslash added before the
        /// forward-slash parts below.
        /// </summary>
        public static string path = Directory.GetCurrentDirectory() + @"\";
        /// <summary>
        /// Character folder names; setDifficulty replaces one command file in each.
        /// </summary>
        static string[] chars = new string[] { "ananzi", "animus", "final", "hashi", "noroko", "peketo", "shar-makai" };

        static System.Security.Cryptography.SHA1CryptoServiceProvider sha = new System.Security.Cryptography.SHA1CryptoServiceProvider();

        /// <summary>
        /// Entry i belongs to archive gallery_(i+1).dat, so the order must match the archive
        /// numbers.
        /// </summary>
        static string[] artworkHashes = { 
                                       "r2waDKJx8mUHIKvJoXOMmdEbQmk=",
                                       "Fa9BovLF5imGQ6c1DeGf4uskEpk=",
                                       "kdn5/PpFMrU3GI0dIgx89gOyo6Y=",
                                       "LY1ZaguXVp+SJqjDPtnG28jYgSA=",
                                       "zMOgewm7oE2S3jQq45h8pfXbf+E=",
                                       "UMnlbfoTEocYAWxrLBnJ3zUfgT0=",
                                       "Dw8LIpGg8Y80U/i4js5ETxLfS14=",
                                       "Tpb0KSy5uRDdd2GNCtKaGB6zveY=",
                                       "bI4MkCsrZJvqF8vegMqUO1/4xUQ=",
                                       "l/cyoOnjPNWjuyaX5NE0iC7Ei30=",
                                       "VCwlXp7H6x/Osmduoxa228koXBY=",
                                       "k7ylfnXh9q5lSMhKlYs3GgiSW94=",
                                       "mOtd3CE1vdHfI3pIPPlhx/htKGA=",
                                       "9Vr4Sby4ZcvctVj2UVoqcKIo0hs=",
                                       "Pad7lTs7Xigfb8nZPoSSeEiOVhQ=",
                                       "QZ+3TRgVRsIDoTT6udmBFJZb968=",
                                       "ZsTkFIgJw3iWsQQstzy9l43C3Go=",
                                       "W1DaC6el4ReKjLr2IidjDHgaz9M=",
                                       "GeqPvY4UVkuZ+AHZ0s69J2yZSHk=",
                                       "V+GfKvSocfSpd4CMnWimQ/eSBaM=",
                                       "rp95pJloDY8jSgIfI47zxT1Di4Y=",
                                    };

        static string[] characterHashes = {

                                    "oV+LgaFgtO6+XITp47Zch7my8Y4=",
                                    "malGXxp5GIe/CtejEbF/h1yS0oQ=",
                                    "Uhv/QZfs1M5Fswpvx9+ZXYaNN3U=",
                                    "LA9+OfUKz0ZoUV5cRGu8S72fADA=",
                                    "BnGWURBTa08Bhhsad4a0EzsX03A=",
                                    "lRTOhT17uaiUP/2hkoFNN/6zct4=",

                                 };

        /// <summary>
        /// Index remaining-1 gives the word, so only counts from 1 to 7 can be written as words.
        /// </summary>
        static string[] numbers = { "One", "Two", "Three", "Four", "Five", "Six", "Seven" };


        public static bool tryUnlock(string str)
        {
            // Codes are lowercased before hashing and saving, so entry is case-insensitive.
            str = str.ToLower();
            String hash = SHA1(str);

            for (int i = 0; i < artworkHashes.Length; i++)
            {
                if (hash.CompareTo(artworkHashes[i]) == 0)
                {
                    // Extraction runs before the repeat check, so entering a known code extracts
                    // its archive again.
                    doUnlockGallery(i + 1, str);
                    // The +1 is taken off because the code just matched is not yet in the saved
                    // list; for a repeat entry it is already counted, so a repeat with every code
                    // saved gives -1.
                    int remaining = artworkHashes.Length - Form1.settings.countUnlocked(artworkHashes, true)-1;
                    if (Form1.settings.hasUnlocked(str))
                    {
                        MessageBox.Show(remaining<0 ? "You already entered all artwork codes." : "You already entered that code.", "Nu-Uh!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        // Example: with 21 artwork codes, 5 already saved, and a new one entered,
                        // remaining is 21-5-1 = 15. That is not below 7, so "15" is shown; with 3
                        // left, numbers[2] gives "Three". At 0 the congratulation text is shown
                        // instead.
                        MessageBox.Show("New piece of artwork unlocked!" +
                        (remaining>0 ? "\nPlay in other combinations to unlock more: " + (remaining<numbers.Length ? numbers[remaining-1] : remaining.ToString()) + " more avaiblable." :
                        "\nCongratulations, you unlocked all pieces of artwork!"),
                        "Code Accepted!",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        // Saved only after the message, which is why remaining above took one off
                        // by hand.
                        Form1.settings.AddUnlocked(str);
                    }
                    return true;
                }

                // Both tables share one loop index, so a code is checked against characterHashes
                // only while i is below its length; characterHashes must never be longer than
                // artworkHashes or its tail entries are never compared.
                if (i < characterHashes.Length && hash.CompareTo(characterHashes[i]) == 0)
                {
                    if (Form1.settings.hasUnlocked(str))
                    {
                        MessageBox.Show("You already entered that code.", "Nu-Uh!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        // Saved before counting, and AddUnlocked clears the cache, so the count
                        // below includes this code.
                        Form1.settings.AddUnlocked(str);
                        // Example: with 6 character codes and 2 saved after this one, remaining is
                        // 4 and numbers[3] gives "Four". The hint only appears while 5 are still
                        // missing.
                        int remaining = characterHashes.Length - Form1.settings.countUnlocked(characterHashes);
                        if (remaining == 0)
                        {
                            MessageBox.Show("Congratulations, you unlocked Final as playable character!",
                            "Code Accepted!", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            // Copies the language files again so setLanguage can add the slot line
                            // now that every character code is saved.
                            resetLanguage();
                            return true;
                        }
                        else
                            MessageBox.Show("Code accepted. " +
                            numbers[remaining-1] + " more to go." +
                            (remaining>4 ? "\nHint: Play with other characters to get more!" : ""),
                            "Code Accepted!", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        
                        return true;
                    }
                    return true;
                }
            }

            // Reached only when no hash in either table matched.
            MessageBox.Show("Invalid code...\nHint: Beat the game in hard story mode, or Team Simul vs Simul mode to earn codes.", "Nu-Uh!", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return false;
        }



        /// <summary>
        /// Starts 7za to extract archive num with pwd as its password into the gallery folder.
        /// Double quotes in pwd are escaped with a backslash so the argument stays one quoted
        /// value.
        /// </summary>
        public static void doUnlockGallery(int num, string pwd)
        {
            try
            {
                Process p = new Process();
                p.StartInfo.FileName = path + @"files/etc/7za/7za.exe";
                // In 7za, e extracts without folders, -y answers yes to prompts, -bd turns off the
                // progress display, and -o sets the output folder.
                p.StartInfo.Arguments = @"e -p""" + pwd.Replace("\"", "\\\"") + @""" -t7z -y -bd """ + path + @"files/etc/gallery_" + num + @".dat"" -o""" + path + @"gallery/""";
                p.StartInfo.WorkingDirectory = path+@"files/";
                p.StartInfo.UseShellExecute = true;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.Start();
                // Close frees the handle without waiting, so extraction may still be running when
                // the caller shows its message.
                p.Close();
            }
            catch (System.IO.FileNotFoundException)
            {
                MessageBox.Show("Could not find mugen executable. Did you run the launcher from the correct dir?", "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }



        public static string SHA1(string inp)
        {
            // Hashes the UTF-8 bytes and returns Base64 text, the same form as the stored hash
            // tables.
            return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(inp)));
        }



        /// <summary>
        /// Applies the saved language again, which also adds the slot line if all character codes
        /// are saved.
        /// </summary>
        public static bool resetLanguage()
        {
            return setLanguage(Form1.settings.getLanguage());
        }


        /// <summary>
        /// True copies the SP files and false the EN files over the three live data files. Any
        /// missing source file or other IO error is shown, and the method returns false.
        /// </summary>
        public static bool setLanguage(bool lang)
        {
            try
            {
                File.Copy(path + "files/etc/fight-" + (lang ? "SP" : "EN") + ".def",path + @"files/data/fight.def",true);
                File.Copy(path + "files/etc/select-"+ (lang ? "SP" : "EN") + ".def",path + @"files/data/select.def",true);
                File.Copy(path + "files/etc/system-"+ (lang ? "SP" : "EN") + ".def",path + @"files/data/system.def",true);

                // Only when every characterHashes code is saved does the select file get the extra
                // slot line; it is redone on every language switch because the copies above
                // overwrite it.
                if (Form1.settings.countUnlocked(characterHashes) - characterHashes.Length == 0)
                    replaceInFile(path + @"files/data/select.def", "1;;;;", "final/final" + (lang ? "" : "-eng" )
                                                                        + ",stages/caos" + (lang ? "" : "-eng" ) + ".def,order = 10");
			} 
            catch (System.IO.FileNotFoundException) {
				MessageBox.Show ("Could not find workfiles. Did you run the launcher from the correct dir?", "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return (false);
			} 
            catch(System.IO.IOException e) {
			    MessageBox.Show(e.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return (false);
            }
            
            return(true);
        }


        /// <summary>
        /// True copies the ai2 command files and false the ai1 files over each character's live
        /// command file. Errors are shown to the user and the method returns false.
        /// </summary>
        public static bool setDifficulty(bool diff)
        {
            try
            {
                foreach (String c in chars)
                    File.Copy(path + "files/etc/" + c + "-ai" + (diff ? "2" : "1") + ".cmd",
                              path + "files/chars/" + c + "/" + c + ".cmd", true);

			} 
            catch (System.IO.FileNotFoundException) {
				MessageBox.Show ("Could not find workfiles. Did you run the launcher from the correct dir?", "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return (false);
			} 
            catch(System.IO.IOException e) {
				MessageBox.Show(e.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return(false);
            }
			
            return(true);
        }


        public static void openGallery()
        {
            // The existence check and creation use the current directory, while explorer is given
            // path; both point to the same place only while the working directory has not changed.
            if (!Directory.Exists("gallery")) Directory.CreateDirectory("gallery");
            
            try {
				Process.Start("explorer.exe", "\""+path+"gallery" + "\"");	
			}
			catch (Exception ex) { MessageBox.Show(ex.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error); }
		}


		public static void openMovelist()
        {
            // Checked in the current directory; the shell then opens the page with its default
            // handler.
            if (!File.Exists("movelist.htm")) {
				MessageBox.Show ("Could not find movelist file. Did you run the launcher from the correct dir?", "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			
            try {
				Process.Start( "movelist.htm");		
			}
			catch (Exception ex) { MessageBox.Show(ex.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error); }
		}



        public static void startGame()
        {
            try {
                Process process = new Process();
                process.StartInfo.FileName = path + @"files/winmugen.exe";
                process.StartInfo.WorkingDirectory = path+@"files";
                process.Start();
                // Blocks the calling thread until the game exits, so the launcher window stops
                // responding while the game runs.
                process.WaitForExit();
                process.Close();
        	}
            catch(Exception ex) {
				MessageBox.Show(ex.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
        }


        /// <summary>
        /// Reads the whole file, replaces every match, and writes it back. searchText is treated as
        /// a regular expression and replaceText as a replacement pattern, so characters such as $
        /// or . have special meaning.
        /// </summary>
        public static void replaceInFile( string filePath, string searchText, string replaceText)
        {
            StreamReader reader = new StreamReader(filePath);
            string content = reader.ReadToEnd();
            reader.Close();

            content = Regex.Replace(content, searchText, replaceText);

            StreamWriter writer = new StreamWriter(filePath);
            writer.Write(content);
            writer.Close();
        }
    }
}
