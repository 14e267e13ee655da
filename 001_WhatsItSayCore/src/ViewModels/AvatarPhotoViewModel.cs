/*
 * Holds an avatar ID and photo bytes for binding. The ID starts at -1, and each setter calls
 * SetProperty only when the value differs.
 */
namespace WhatsItSay.Core.ViewModels
{
    public class AvatarPhotoViewModel : ViewModel
    {
        int _AvatarID;
        byte[] _Photo;

        public AvatarPhotoViewModel()
        { 
            AvatarID = -1; 
        }

        public int AvatarID
        {
            get { return _AvatarID; }
            set
            {
                if (value != _AvatarID)
                    SetProperty(ref _AvatarID, value);
            }
        }

        public byte[] Photo
        {
            get { return _Photo; }
            set
              {
                  // Arrays compare by reference here, so a new array with identical bytes still
                  // counts as a change.
                  if ( _Photo != value )
                     SetProperty(ref _Photo, value);
              }
        }
    }
}
