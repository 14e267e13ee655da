/*
 * Gathers figures for a database summary screen. Init fills record counts by calling each model's
 * static Count and takes the version string from the shared App.DB helper. The counts are copied
 * into bindable properties, so the screen shows them as they were when Init ran and not live
 * values. TestViewModel sits alongside it with an empty constructor and Init.
 */
using WhatsItSay.Core.Models;

namespace WhatsItSay.Core.ViewModels
{
    public class TestViewModel : ViewModel
    {
        public TestViewModel()
        {
        }
        public void Init()
        {
        }

    }

    public class DatabaseViewModel : ViewModel
    {
        /// <summary>
        /// Every counter is an int field, so it reads 0 until something assigns it.
        /// </summary>
        int _AvatarCount;
        int _CategoryCount;
        int _HistoryCount;
        int _NumberCount;
        int _PlayerCount;
        int _PrizeCount;
        int _SayingCount;
        /// <summary>
        /// Null until Init copies it from App.DB.
        /// </summary>
        string _Version;

        public DatabaseViewModel()
        {
        }

        /// <summary>
        /// Must run after App.DB has been assigned, because Version is read through it. Each Count
        /// call queries its table once, and calling Init again refreshes every value it sets.
        /// </summary>
        public void Init()
        {
            AvatarCount = Avatar.Count();
            NumberCount = Number.Count();
            PlayerCount = Player.Count();
            PrizeCount  = Prize.Count();
            SayingCount = Saying.Count();
            Version = App.DB.Version;
        }

        /// <summary>
        /// Each counter property below stores its value through SetProperty, so views bound to it
        /// pick up what Init writes.
        /// </summary>
        public int AvatarCount
        {
            get
            {
                return _AvatarCount;
            }
            set
            {
                SetProperty(ref _AvatarCount, value);
            }
        }

        public int CategoryCount
        {
            get
            {
                return _CategoryCount;
            }
            set
            {
                SetProperty(ref _CategoryCount, value);
            }
        }

        public int HistoryCount
        {
            get
            {
                return _HistoryCount;
            }
            set
            {
                SetProperty(ref _HistoryCount, value);
            }
        }

        public int NumberCount
        {
            get
            {
                return _NumberCount;
            }
            set
            {
                SetProperty(ref _NumberCount, value);
            }
        }

        public int PlayerCount
        {
            get
            {
                return _PlayerCount;
            }
            set
            {
                SetProperty(ref _PlayerCount, value);
            }
        }

        public int PrizeCount
        {
            get
            {
                return _PrizeCount;
            }
            set
            {
                SetProperty(ref _PrizeCount, value);
            }
        }

        public int SayingCount
        {
            get
            {
                return _SayingCount;
            }
            set
            {
                SetProperty(ref _SayingCount, value);
            }
        }


        /// <summary>
        /// Holds the value App.DB.Version had when Init last ran.
        /// </summary>
        public string Version
        {
            get
            {
                return _Version;
            }
            set
            {
                SetProperty(ref _Version, value);
            }
        }
    }
}
