/*
 * Supplies fixed release-note text for a what's-new page. The constructor fills one string and
 * three string lists, each through its own setup method and bindable property.
 */
using System.Collections.Generic;
using System.Text;

namespace WhatsItSay.Core.ViewModels
{
    public class WhatsNewViewModel : ViewModel
    {
        #region Data member methods...

        /// <summary>
        /// Each field is filled once in the constructor, but the setters stay public, so callers
        /// can replace the text later.
        /// </summary>
        private string _DroidVersion1_1;
        private List<string> _WhatsNewPhoneVersion1_1;
        private List<string> _WhatsNewVersion1_1;
        private List<string> _WhatsNewVersion2_1;

        public WhatsNewViewModel()
        {
            // The four setup calls are independent, so their order does not matter.
            SetupDroidVersion1_1();
            SetupHelpPhoneVersion1_1();
            SetupWhatsNewVersion1_1();
            SetupWhatsNewVersion2_1();
        }

        public string DroidVersion1_1
        {
            get { return _DroidVersion1_1; }
            set { SetProperty(ref _DroidVersion1_1, value); }
        }
        
        public List<string> WhatsNewPhoneVersion1_1
        {
            get { return _WhatsNewPhoneVersion1_1; }
            set { SetProperty(ref _WhatsNewPhoneVersion1_1, value); }
        }

        public List<string> WhatsNewVersion1_1
        {
            get { return _WhatsNewVersion1_1; }
            set { SetProperty(ref _WhatsNewVersion1_1, value); }
        }

        public List<string> WhatsNewVersion2_1
        {
            get { return _WhatsNewVersion2_1; }
            set { SetProperty(ref _WhatsNewVersion2_1, value); }
        }

        private void SetupDroidVersion1_1()
        {
            // AppendLine adds the platform newline, so the stored text ends with a line break
            // after the sentence.
            StringBuilder whatsNewVersion = new StringBuilder();
            whatsNewVersion.AppendLine("Initial release.");
            DroidVersion1_1 = whatsNewVersion.ToString();
        }

        private void SetupHelpPhoneVersion1_1()
        {
            // Fills WhatsNewPhoneVersion1_1; the trailing empty string is an entry of its own in
            // the list.
            List<string> whatsNew = new List<string>();
            whatsNew.Add("Initial Release");
            whatsNew.Add("");

            WhatsNewPhoneVersion1_1 = whatsNew;
        }

        private void SetupWhatsNewVersion1_1()
        {
            List<string> whatsNew = new List<string>();
            whatsNew.Add("Initial Release");
            whatsNew.Add("");

            WhatsNewVersion1_1 = whatsNew;
        }

        private void SetupWhatsNewVersion2_1()
        {
            // Empty strings sit between and around the two notes as separate entries, giving five
            // items with text at positions 1 and 3.
            List<string> whatsNew = new List<string>();
            whatsNew.Add("");
            whatsNew.Add("Windows 10 support.");
            whatsNew.Add("");
            whatsNew.Add("Wild Cards! (See Help for play changes.)");
            whatsNew.Add("");

            WhatsNewVersion2_1 = whatsNew;
        }

        #endregion
    }
}
