/*
 * Backs the screen for creating one player. It holds the Player being edited and reloads the
 * avatar list each time the screen is navigated to. It checks, saves or discards that player.
 * Changed is read and written on the current Player, so assigning a new Player also swaps the flag
 * to that object's value.
 */
using System.Collections.ObjectModel;
using WhatsItSay.Core.Models;

namespace WhatsItSay.Core.ViewModels
{
    public class AddPlayerViewModel : ViewModel, IAvatarProvider
    {
        ObservableCollection<Avatar> _Avatars;
        bool _IsDebug;
        Player _Player;
        string _PlayerType;

        public AddPlayerViewModel()
        {
            // Type 0 makes the Player setter show the label Human.
            Player = new Player() { Type = 0 };
            IsDebug = false;
        }
        public override void NavigatedTo()
        {
            LoadAvatars();
        }

        public ObservableCollection<Avatar> Avatars
        {
            get { return _Avatars; }
            set { SetProperty(ref _Avatars, value); }
        }

        public bool Changed
        {
            get { return Player.Changed; }
            set { Player.Changed = value; }
        }

        public void DeletePlayer()
        {
            // A blank or whitespace-only name blocks deletion with an exception, and the form is
            // left as it was.
            if (Player.Name.Trim() == "")
                throw new System.Exception("Please give this player a name.");

            // A PlayerID of -1 marks a player never inserted, so no delete is issued and only the
            // form is reset.
            if (Player.PlayerID != -1)
            Player.Delete();

            Player = new Player();
            Changed = false;
        }

        public bool IsDebug
        {
            get { return _IsDebug; }
            set { SetProperty(ref _IsDebug, value); }
        }

        public void LoadAvatars()
        {
            Avatars = Avatar.Select();
        }

        public Player Player
        {
            get
            {
                return _Player;
            }
            set
            {
                SetProperty(ref _Player, value);
                // Recomputed on every assignment: Type 0 gives Human, and any other value gives
                // Robot.
                PlayerType = _Player.Type == 0 ? "Human" : "Robot";
            }
        }

        public string PlayerType
        {
            get
            {
                return _PlayerType;
            }
            set
            {
                SetProperty(ref _PlayerType, value);
            }
        }

        public void SaveChanges()
        {
            // Checks run in order, blank name first and then uniqueness, and each throws with a
            // message meant for the user.
            if ( Player.Name.Trim() == "")
                throw new System.Exception("Please give this player a name.");

            if ( !Player.NameIsUnique())
                throw new System.Exception("This player name is already in use.  Please select a new name.");

            // PlayerID -1 means not yet stored, so the player is inserted; otherwise the existing
            // row is updated.
            if ( Player.PlayerID == -1)
                Player.Insert();
            else
                Player.Update();
            // Reached only after the write returns, so a thrown check leaves Changed set.
            Changed = false;
        }
    }
}
