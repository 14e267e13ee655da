/*
 * Backs the screen for editing saved players. NavigatedTo rebuilds the player list and the avatar
 * list, and the user picks a SelectedPlayer. SaveChanges or DeletePlayer then writes that player
 * back. Choosing a player also sets its type label and whether its name may be edited. Changed is
 * kept on the selected Player itself, so each player carries its own flag.
 */
using System.Collections.ObjectModel;
using WhatsItSay.Core.Models;

namespace WhatsItSay.Core.ViewModels
{
    public class EditPlayerViewModel : ViewModel, IAvatarProvider
    {
        ObservableCollection<Avatar> _Avatars;
        bool _IsDebug;
        bool _NameEditIsEnabled;
        ObservableCollection<Player> _Players;
        Player _SelectedPlayer;
        string _PlayerType;

        public EditPlayerViewModel()
        {
            // IsDebug still holds its default false here, so NameEditIsEnabled depends only on
            // IsHuman for this first player.
            SelectedPlayer = new Player() {Type = 0 };
            IsDebug = false;
        }
        public override void NavigatedTo()
        {
            LoadPlayers();
            LoadAvatars();
        }

        public ObservableCollection<Avatar> Avatars
        {
            get { return _Avatars; }
            set { SetProperty(ref _Avatars, value); }
        }

        public bool Changed
        {
            get { return SelectedPlayer.Changed; }
            set { SelectedPlayer.Changed = value; }
        }

        public void DeletePlayer()
        {
            if (SelectedPlayer.Name.Trim() == "")
                throw new System.Exception("Please give this player a name.");

            // PlayerID -1 marks the placeholder entry or an unsaved player, so no delete is issued
            // for it.
            if ( SelectedPlayer.PlayerID != -1 )
                SelectedPlayer.Delete();

            LoadPlayers();
            // Index 0 exists because LoadPlayers always adds the placeholder first, so after a
            // delete the selection returns to it.
            SelectedPlayer = Players[0];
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

        public void LoadPlayers()
        {
            // A new collection is built on every call, so the selection made earlier refers to an
            // object from the replaced list.
            Players = new ObservableCollection<Player>();
            // Placeholder at index 0 with PlayerID -1; stored players follow in the order
            // Player.Select returns them.
            Players.Add(new Player { Name = "--select player--", PlayerID = -1 });

            foreach (Player player in Player.Select())
            { 
                Players.Add(player);
            }
        }
 
        public bool NameEditIsEnabled
        {
            get { return _NameEditIsEnabled; }
            set { SetProperty(ref _NameEditIsEnabled, value); }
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

        public ObservableCollection<Player> Players
        {
            get { return _Players;  }
            set { SetProperty(ref _Players, value); }
        }

        public void SaveChanges()
        {
            if (SelectedPlayer.Name.Trim() == "")
                throw new System.Exception("Please give this player a name.");

            if (!SelectedPlayer.NameIsUnique())
                throw new System.Exception("This player name is already in use.  Please select a new name.");

            // PlayerID -1 means the player is not yet stored and is inserted; any other ID updates
            // the existing row.
            if (SelectedPlayer.PlayerID == -1)
                SelectedPlayer.Insert();
            else
                SelectedPlayer.Update();
            Changed = false;
        }

        public Player SelectedPlayer
        {
            get
            {
                return _SelectedPlayer;
            }
            set
            {
                SetProperty(ref _SelectedPlayer, value);
                PlayerType = _SelectedPlayer.Type == 0 ? "Human" : "Robot";
                // Human players, or any player while IsDebug is true, get an editable name.
                // IsDebug is read only here, so changing it later does not refresh this flag until
                // another player is selected.
                NameEditIsEnabled = SelectedPlayer.IsHuman || IsDebug;
            }
        }
    }
}
