/*
 * Holds one bindable Prize, given a new instance in the constructor so bound views never start
 * with a null value.
 */
using WhatsItSay.Core.Models;

namespace WhatsItSay.Core.ViewModels
{
    public class PrizeLoadViewModel : ViewModel
    {
        Prize _Prize;
        public PrizeLoadViewModel()
        {
            Prize = new Prize();
        }
        public Prize Prize
        {
            get 
            {
                return _Prize;
            }
            set
            {
                SetProperty(ref _Prize, value);
            }
        }
    }
}
