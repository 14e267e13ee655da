using System.IO;
using System.Linq;
using WhatsItSay.Core.Models;
using Xunit;

namespace WhatsItSay.Tests
{
    /// <summary>Adding and editing players on their screens, as the board then shows them.</summary>
    public class PlayerTests : PhoneTest
    {
        /// <summary>
        /// Writes a temp file of size bytes, each 7, and returns its path; the stored image length
        /// then tells which picture was saved.
        /// </summary>
        static string Picture(int size)
        {
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, Enumerable.Repeat((byte)7, size).ToArray());
            return path;
        }

        [Fact]
        public void AddPlayerSavesANewNameAndRefusesABlankOrTakenOne()
        {
            // Saving with an empty name opens a dialog that must be dismissed with OK before
            // typing.
            Phone.Tap("addPlayerBtn");
            Phone.Menu("actionbar_save");
            Assert.Contains("Please name this player.", Printed);
            Phone.Button("OK");
            // Differs from the seeded Robo Rex only by a leading space and letter case, and the
            // test expects it refused as taken, with no Saved toast.
            Phone.Type("txtName", " robo REX");
            Phone.Menu("actionbar_save");
            Assert.Contains("This player name is already in use.", Printed);
            Assert.DoesNotContain("toast Saved", Printed);
            Phone.Button("OK");

            Phone.Type("txtName", "Ann");
            Phone.Menu("actionbar_save");
            Assert.Contains("toast Saved", Printed);
            // Players saved from this screen are expected to be human.
            Assert.True(Player.SelectByName("Ann").IsHuman);
            Phone.Back();
            // Back on the board, the spinner lists the placeholder first, then Ann ahead of Robo
            // Rex.
            Assert.Contains("[--select player-- | Ann | Robo Rex", Phone.Show());
        }

        [Fact]
        public void AddPlayerPhotoComesFromTheCameraAFileOrAStockAvatarAndIsRemoved()
        {
            Phone.Tap("addPlayerBtn");
            Phone.Type("txtName", "Ann");
            Phone.Menu("actionbar_save");
            // With no photo yet, the menu offers actionbar_addadvphoto; once a photo is stored it
            // is actionbar_addphoto, and after removal addadvphoto returns.
            Phone.Menu("actionbar_addadvphoto");
            Phone.Button("Camera");
            Assert.Contains("camera in front", Printed);
            // Hands the 300-byte file back as the camera's result, so the stored image should be
            // 300 bytes long.
            Phone.Result(Picture(300));
            Assert.Equal(300, Player.SelectByName("Ann").Image.Length);
            Assert.Contains("imageView1 ImageView image 300 bytes", Phone.Show());

            Phone.Menu("actionbar_addphoto");
            Phone.Button("Browse");
            Phone.Result(Picture(120));
            Assert.Equal(120, Player.SelectByName("Ann").Image.Length);

            Phone.Menu("actionbar_addphoto");
            Phone.Button("Choose");
            // Choosing page 1 and cancelling must leave the 120-byte picture in place.
            Phone.Choose("avatarViewPager", "1");
            Phone.Tap("avatarCancelButton");
            Assert.Equal(120, Player.SelectByName("Ann").Image.Length);
            Phone.Menu("actionbar_addphoto");
            Phone.Button("Choose");
            // Pager page 2 shows avatar ID 3, one above the page number.
            Phone.Choose("avatarViewPager", "2");
            Assert.Contains("avatarIdTextView TextView \"3\"", Phone.Show());
            Phone.Tap("avatarSelectButton");
            Assert.Equal(Avatar.SelectByAvatarID(3).Image, Player.SelectByName("Ann").Image);

            Phone.Menu("actionbar_removephoto");
            Assert.Null(Player.SelectByName("Ann").Image);
            string screen = Phone.Show();
            Assert.Contains("menu: actionbar_save \"Save\" actionbar_addadvphoto \"Get Photo\" actionbar_deleteplayer", screen);
            // Dropping the carriage return lets the line end be matched, so the label holds
            // exactly "Add Photo".
            Assert.Contains("txtAddPhoto TextView \"Add Photo\"\n", screen.Replace("\r", ""));
        }

        [Fact]
        public void AddPlayerDeleteAsksFirst()
        {
            Phone.Tap("addPlayerBtn");
            Phone.Type("txtName", "Ann");
            Phone.Menu("actionbar_save");
            // Delete asks first: No keeps the row, Yes removes it, after which SelectByName gives
            // a player whose ID is Player.Unknown.
            Phone.Menu("actionbar_deleteplayer");
            Phone.Button("No");
            Assert.NotEqual(Player.Unknown, Player.SelectByName("Ann").PlayerID);

            Phone.Menu("actionbar_deleteplayer");
            Phone.Button("Yes");
            Assert.Equal(Player.Unknown, Player.SelectByName("Ann").PlayerID);
            Assert.Contains("txtName EditText \"\"", Phone.Show());
        }

        [Fact]
        public void EditPlayerRenamesRobotsTooInDebugSavesWithTheSameRefusalsAndDeletes()
        {
            // Inserted straight into storage and reloaded onto the board, bypassing the add
            // screen.
            Human("Ann");
            Human("Bea");
            int ann = Player.SelectByName("Ann").PlayerID;
            Phone.Tap("editPlayerBtn");
            Phone.Choose("playerSpinner", "Robo Rex");
            Assert.Contains("txtName EditText \"Robo Rex\"\n", Phone.Show());

            Phone.Choose("playerSpinner", "Ann");
            // Differs from Bea only in case and must be refused like a taken name.
            Phone.Type("txtName", "BEA");
            Phone.Menu("actionbar_save");
            Assert.Contains("This player name is already in use.", Printed);
            Phone.Button("OK");
            Phone.Type("txtName", "Anna");
            Phone.Menu("actionbar_save");
            Assert.Equal("Anna", Player.SelectByPlayerID(ann).Name);

            // Here the avatar pager is used straight after the menu item, with no source dialog;
            // page 1 stores avatar 2.
            Phone.Menu("actionbar_addphoto");
            Phone.Choose("avatarViewPager", "1");
            Phone.Tap("avatarSelectButton");
            Assert.Equal(Avatar.SelectByAvatarID(2).Image, Player.SelectByPlayerID(ann).Image);
            Phone.Back();
            Assert.Contains("| Anna | Bea |", Phone.Show());

            Phone.Tap("editPlayerBtn");
            Phone.Choose("playerSpinner", "Anna");
            Phone.Menu("actionbar_deleteplayer");
            Phone.Button("Yes");
            Assert.Equal(Player.Unknown, Player.SelectByPlayerID(ann).PlayerID);
            // After deleting the selected player the spinner falls back to its placeholder.
            Assert.Contains("playerSpinner MvxSpinner \"--select player--\" of [--select player-- | Bea |", Phone.Show());
        }
    }
}
