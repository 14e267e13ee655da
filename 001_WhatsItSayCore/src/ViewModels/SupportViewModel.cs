namespace WhatsItSay.Core.ViewModels
{
    public class SupportViewModel : ViewModel
    {
        string _ApplicationName;
        string _AppStoreUrl;
        string _SupportContact;
        string _SupportUrl;
        string _Legal;
        string _Version;

        public SupportViewModel()
        {
            ApplicationName = "What's It Say?";
            SupportContact = "player.support@mail.example";
            // The mailto: scheme makes the link open a mail composer to the contact shown in
            // SupportContact, so change both values together.
            SupportUrl     = "mailto:player.support@mail.example";
            Legal          = "Copyright © Sample Studio 2016";
        }

        public string ApplicationName
        {
            get { return _ApplicationName; }
            set { SetProperty(ref _ApplicationName, value); }
        }

        /// <summary>
        /// The constructor does not set this, so it stays null until it is assigned elsewhere.
        /// </summary>
        public string AppStoreUrl
        {
            get { return _AppStoreUrl; }
            set { SetProperty(ref _AppStoreUrl, value); }
        }

        public string SupportContact
        {
            get { return _SupportContact; }
            set { SetProperty(ref _SupportContact, value); }
        }

        public string SupportUrl
        {
            get { return _SupportUrl; }
            set { SetProperty(ref _SupportUrl, value); }
        }

        public string Legal
        {
            get { return _Legal; }
            set { SetProperty(ref _Legal, value); }
        }

        /// <summary>
        /// The constructor leaves this null as well, unlike the version shown on the database
        /// screen, which is read from App.DB.
        /// </summary>
        public string Version
        {
            get { return _Version; }
            set { SetProperty(ref _Version, value); }
        }

    }
}
