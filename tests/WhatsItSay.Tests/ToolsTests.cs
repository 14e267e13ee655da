/*
 * Walks the Tools screen: each button opens its screen and Back returns; the help, what's-new and
 * support screens show their text; and each load screen stores a record whose count the Database
 * screen then shows. It also runs a landscape class launched at 2000x1200 to check orientation and
 * ad on the board.
 */
using System.IO;
using WhatsItSay.Core.Models;
using Xunit;

namespace WhatsItSay.Tests
{
    /// <summary>The Tools screen and the screens it opens.</summary>
    public class ToolsTests : PhoneTest
    {
        [Fact]
        public void ToolsOpensEachScreenAndBackReturns()
        {
            Phone.Menu("actionbar_tools");
            // Each entry is a button prefix and, after the colon, the title the screen dump starts
            // with; the prefix plus "Button" names the button to tap.
            foreach (var screen in new[] { "avatarLoad:Avatar Load (AvatarLoad)", "database:Database (Database)", "help:Help (Help)", "numberLoad:Number Load (NumberLoad)",
                                           "prizeLoad:Prize Load (PrizeLoad)", "sayingLoad:Saying Load (SayingLoad)", "support:Support (Support)", "whatsNew:What's New? (WhatsNew)" })
            {
                Phone.Tap(screen.Split(':')[0] + "Button");
                Assert.StartsWith("screen " + screen.Split(':')[1], Phone.Show());
                // Each screen's own back button must return to Tools, not to the board.
                Phone.Tap("backButton");
                Assert.StartsWith("screen Tools (Tools)", Phone.Show());
            }
            // The phone's Back from Tools lands on the board.
            Phone.Back();
            Assert.StartsWith("screen What's It Say? (TheBoard)", Phone.Show());
        }

        [Fact]
        public void HelpWhatsNewAndSupportShowTheirText()
        {
            Phone.Menu("actionbar_tools");
            Phone.Tap("helpButton");
            Assert.Contains("When entering your guess for the puzzle, punctuation and upper / lower case do not matter.", Phone.Show());
            // Here the phone's Back, not the screen's back button, returns to Tools between
            // screens.
            Phone.Back();
            Phone.Tap("whatsNewButton");
            Assert.Contains("Wild Cards! (See Help for play changes.)", Phone.Show());
            Phone.Back();
            Phone.Tap("supportButton");
            Assert.Contains("supportContactTextView TextView \"player.support@mail.example\"", Phone.Show());
        }

        [Fact]
        public void LoadScreensStoreTheirRecordsAndTheDatabaseCountsThem()
        {
            // Fifty zero bytes, so each stored image should be 50 bytes long.
            string picture = Path.GetTempFileName();
            File.WriteAllBytes(picture, new byte[50]);
            Phone.Menu("actionbar_tools");
            Phone.Tap("databaseButton");
            // Counts from the seed: 3 avatars, 35 numbers, 4 players, 15 prizes, 8 sayings and
            // schema 1.17.
            string counts = Phone.Show();
            Assert.Contains("avatarCountTextView TextView \"3\"", counts);
            Assert.Contains("numberCountTextView TextView \"35\"", counts);
            Assert.Contains("playerCountTextView TextView \"4\"", counts);
            Assert.Contains("prizeCountTextView TextView \"15\"", counts);
            Assert.Contains("sayingCountTextView TextView \"8\"", counts);
            Assert.Contains("versionTextView TextView \"1.17\"", counts);
            Phone.Back();

            // Each load screen gets its required fields, the picture as the browse result, then
            // Save and Back to Tools.
            foreach (var screen in new[] { "avatarLoadButton", "numberLoadButton", "prizeLoadButton", "sayingLoadButton" })
            {
                Phone.Tap(screen);
                // Numbers need a value, prizes a text, and sayings a text and a level.
                if (screen == "numberLoadButton") Phone.Type("numberValueEditText", "600");
                if (screen == "prizeLoadButton") Phone.Type("prizeTextEditText", "Kayak");
                if (screen == "sayingLoadButton")
                {
                    Phone.Type("sayingTextEditText", "Haste makes waste");
                    Phone.Type("sayingLevelEditText", "2");
                }
                Phone.Tap("browseButton");
                Phone.Result(picture);
                Phone.Tap("saveButton");
                Phone.Back();
            }

            // The new avatar follows the three seeded ones, so it takes ID 4.
            Assert.Equal(50, Avatar.SelectByAvatarID(4).Image.Length);
            Assert.Equal(50, Number.SelectByValue(600).Image.Length);
            Assert.Equal(50, Prize.SelectByText("Kayak").Image.Length);
            // Index 8 is the ninth saying, the one just added at level 2.
            Assert.Equal(2, Saying.Select()[8].Level);
            Phone.Tap("databaseButton");
            counts = Phone.Show();
            // Each count rises by one from the seeded figures.
            Assert.Contains("avatarCountTextView TextView \"4\"", counts);
            Assert.Contains("numberCountTextView TextView \"36\"", counts);
            Assert.Contains("prizeCountTextView TextView \"16\"", counts);
            Assert.Contains("sayingCountTextView TextView \"9\"", counts);
        }
    }

    /// <summary>
    /// Launched on a 2000x1200 phone, wider than tall.
    /// </summary>
    public class LandscapeScreenTests : PhoneTest
    {
        public LandscapeScreenTests() : base(2000, 1200)
        {
        }

        [Fact]
        public void WideScreenIsLandscapeWithTheBigAd()
        {
            // The dump's first line names the board, its size and orientation.
            string screen = Phone.Show();
            Assert.StartsWith("screen What's It Say? (TheBoard) 2000x1200 landscape", screen);
            // At this size the board shows the leaderboard ad.
            Assert.Contains("AdView ad LEADERBOARD", screen);
        }
    }
}
