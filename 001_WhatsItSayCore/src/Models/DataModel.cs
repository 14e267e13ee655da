/*
 * Base for stored models: change notification from MvxNotifyPropertyChanged, plus the DBHelper
 * each model uses, kept out of table columns by Ignore.
 */
using MvvmCross.Core.ViewModels;
using SQLite.Net.Attributes;
using WhatsItSay.Core.Utility;

namespace WhatsItSay.Core.Models
{
    public class DataModel : MvxNotifyPropertyChanged
    {
        #region Data member methods...

        public DataModel()
        {
           
        }

        [Ignore]
        public DBHelper DBHelper{ get; set; }

        #endregion
    }
}
