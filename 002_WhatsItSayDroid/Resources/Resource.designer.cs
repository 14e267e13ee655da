// Xamarin's C# form of the app's Android resources (R), kept in step with the files under Resources.
namespace WhatsItSay.Droid
{
    public partial class Resource
    {
        public partial class Drawable
        {
            public const int Logo = 0x7f020001;
            public const int TransparentIcon = 0x7f020002;
        }

        public partial class Id
        {
            public const int actionbar_addadvphoto = 0x7f050001;
            public const int actionbar_addphoto = 0x7f050002;
            public const int actionbar_deleteplayer = 0x7f050003;
            public const int actionbar_removephoto = 0x7f050004;
            public const int actionbar_save = 0x7f050005;
            public const int actionbar_tools = 0x7f050006;
            public const int addPlayerBtn = 0x7f050007;
            public const int adView = 0x7f050008;
            public const int applicationNameTextView = 0x7f050009;
            public const int avatarCancelButton = 0x7f05000a;
            public const int avatarCountTextView = 0x7f05000b;
            public const int avatarIdTextView = 0x7f05000c;
            public const int avatarLoadButton = 0x7f05000d;
            public const int avatarPhotoImageView = 0x7f05000e;
            public const int avatarSelectButton = 0x7f05000f;
            public const int avatarSelectionFrameLayout = 0x7f050010;
            public const int avatarViewPager = 0x7f050011;
            public const int backButton = 0x7f050012;
            public const int beginGameButton = 0x7f050013;
            public const int browseButton = 0x7f050014;
            public const int databaseButton = 0x7f050015;
            public const int droidVersion1_1TextView = 0x7f050016;
            public const int editPlayerBtn = 0x7f050017;
            public const int endGameButton = 0x7f050018;
            public const int fragmentLayouts = 0x7f050019;
            public const int helpButton = 0x7f05001a;
            public const int helpGamePlayTextView = 0x7f05001b;
            public const int helpOverviewTextView = 0x7f05001c;
            public const int helpPlayersTextView = 0x7f05001d;
            public const int helpPointGoalTextView = 0x7f05001e;
            public const int helpPointsTextView = 0x7f05001f;
            public const int helpTheBoardTextView = 0x7f050020;
            public const int helpThePuzzleTextView = 0x7f050021;
            public const int helpWildCardsTextView = 0x7f050022;
            public const int imageView1 = 0x7f050023;
            public const int legalTextView = 0x7f050024;
            public const int logoImageView = 0x7f050025;
            public const int messageTextTextView = 0x7f050026;
            public const int modalDialogFrameLayout = 0x7f050027;
            public const int numberCountTextView = 0x7f050028;
            public const int numberLoadButton = 0x7f050029;
            public const int numberValueEditText = 0x7f05002a;
            public const int okButton = 0x7f05002b;
            public const int optionsHelp = 0x7f05002c;
            public const int player1GameScoreTextView = 0x7f05002d;
            public const int player1ScoreTextView = 0x7f05002e;
            public const int player1Spinner = 0x7f05002f;
            public const int player1TurnTextView = 0x7f050030;
            public const int player2GameScoreTextView = 0x7f050031;
            public const int player2ScoreTextView = 0x7f050032;
            public const int player2Spinner = 0x7f050033;
            public const int player2TurnTextView = 0x7f050034;
            public const int playerCountTextView = 0x7f050035;
            public const int playerSpinner = 0x7f050036;
            public const int playerTypeTextView = 0x7f050037;
            public const int pointGoalCancelButton = 0x7f050038;
            public const int pointGoalEditText = 0x7f050039;
            public const int pointGoalOkButton = 0x7f05003a;
            public const int pointGoalTextView = 0x7f05003b;
            public const int prizeCountTextView = 0x7f05003c;
            public const int prizeLoadButton = 0x7f05003d;
            public const int prizeTextEditText = 0x7f05003e;
            public const int puzzleGrid = 0x7f05003f;
            public const int puzzleImageView = 0x7f050040;
            public const int recordImageView = 0x7f050041;
            public const int saveButton = 0x7f050042;
            public const int sayingCountTextView = 0x7f050043;
            public const int sayingLevelEditText = 0x7f050044;
            public const int sayingLoadButton = 0x7f050045;
            public const int sayingTextEditText = 0x7f050046;
            public const int setPointGoalButton = 0x7f050047;
            public const int setPointGoalFrameLayout = 0x7f050048;
            public const int solveAnswerEditText = 0x7f050049;
            public const int solveAnswerLayout = 0x7f05004a;
            public const int solveNoButton = 0x7f05004b;
            public const int solvePlayerTextView = 0x7f05004c;
            public const int solveQuestionLayout = 0x7f05004d;
            public const int solveSubmitButton = 0x7f05004e;
            public const int solveYesButton = 0x7f05004f;
            public const int supportButton = 0x7f050050;
            public const int supportContactTextView = 0x7f050051;
            public const int supportUrlTextView = 0x7f050052;
            public const int tileButton = 0x7f050053;
            public const int tileFragLayout1 = 0x7f050054;
            public const int tileFragLayout2 = 0x7f050055;
            public const int tileFragLayout3 = 0x7f050056;
            public const int tileFragLayout4 = 0x7f050057;
            public const int tileFragLayout5 = 0x7f050058;
            public const int tileFragLayout6 = 0x7f050059;
            public const int tileFragLayout7 = 0x7f05005a;
            public const int tileFragLayout8 = 0x7f05005b;
            public const int tileFragLayout9 = 0x7f05005c;
            public const int tileFragLayout10 = 0x7f05005d;
            public const int tileFragLayout11 = 0x7f05005e;
            public const int tileFragLayout12 = 0x7f05005f;
            public const int tileFragLayout13 = 0x7f050060;
            public const int tileFragLayout14 = 0x7f050061;
            public const int tileFragLayout15 = 0x7f050062;
            public const int tileFragLayout16 = 0x7f050063;
            public const int tileFragLayout17 = 0x7f050064;
            public const int tileFragLayout18 = 0x7f050065;
            public const int tileFragLayout19 = 0x7f050066;
            public const int tileFragLayout20 = 0x7f050067;
            public const int tileFragLayout21 = 0x7f050068;
            public const int tileFragLayout22 = 0x7f050069;
            public const int tileFragLayout23 = 0x7f05006a;
            public const int tileFragLayout24 = 0x7f05006b;
            public const int tileFragLayout25 = 0x7f05006c;
            public const int tileFragLayout26 = 0x7f05006d;
            public const int tileFragLayout27 = 0x7f05006e;
            public const int tileFragLayout28 = 0x7f05006f;
            public const int tileFragLayout29 = 0x7f050070;
            public const int tileFragLayout30 = 0x7f050071;
            public const int toggleAudioBtn1 = 0x7f050072;
            public const int toggleAudioBtn2 = 0x7f050073;
            public const int txtAddPhoto = 0x7f050074;
            public const int txtName = 0x7f050075;
            public const int versionTextView = 0x7f050076;
            public const int whatsNewButton = 0x7f050077;
            public const int whatsNewVersion2_1TextView = 0x7f050078;
        }

        public partial class Layout
        {
            public const int AddPlayer = 0x7f030001;
            public const int AvatarLoad = 0x7f030002;
            public const int AvatarPhoto = 0x7f030003;
            public const int AvatarSelection = 0x7f030004;
            public const int Database = 0x7f030005;
            public const int EditPlayer = 0x7f030006;
            public const int Help = 0x7f030007;
            public const int MessageText = 0x7f030008;
            public const int NumberLoad = 0x7f030009;
            public const int PrizeLoad = 0x7f03000a;
            public const int SayingLoad = 0x7f03000b;
            public const int SetPointGoal = 0x7f03000c;
            public const int SolvePuzzle = 0x7f03000d;
            public const int Support = 0x7f03000e;
            public const int TheBoard = 0x7f03000f;
            public const int TileBox = 0x7f030010;
            public const int Tools = 0x7f030011;
            public const int WhatsNew = 0x7f030012;
        }

        public partial class Menu
        {
            public const int AddPlayerOptions = 0x7f0a0001;
            public const int EditPlayerOptions = 0x7f0a0002;
            public const int TheBoardOptions = 0x7f0a0003;
        }

        public partial class Raw
        {
            public const int Bonk = 0x7f040001;
            public const int ChaChingRegister = 0x7f040002;
            public const int CrowdApplause = 0x7f040003;
            public const int FogHorn = 0x7f040004;
            public const int RimShot = 0x7f040005;
            public const int Tick = 0x7f040006;
        }
    }
}
