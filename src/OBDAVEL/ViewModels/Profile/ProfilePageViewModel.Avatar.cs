using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using OBDAVEL.Models;
using OBDAVEL.UtilityClasses;
using OBDAVEL.WebCall;
using Xamarin.Forms;

namespace OBDAVEL.ViewModels.Profile
{
    /// <summary>
    /// The player's avatar: a default one by name, or a picture the player takes or picks.
    /// </summary>
    public partial class ProfilePageViewModel : ChangePropertyClass
    {
        public string AvatarName { get; set; }
        public byte[] ImageArray { get; set; }

        #region SavePlayerAvatar()
        /// <summary>
        /// Makes the default avatar AvatarName the player's picture.
        /// </summary>
        public async Task SavePlayerAvatar()
        {
            ServerReply Reply = JsonConvert.DeserializeObject<ServerReply>(await WebServiceCall.GetDataFromAPI("SavePlayerAvatar",
                new { UserId = App.objMainUserViewModel.UserId, AvatarName = AvatarName }));
            SetPlayerAvatar(Reply, AvatarName);
        }
        #endregion

        #region UploadProfileImage()
        /// <summary>
        /// Uploads the picture in ImageArray and makes it the player's picture.
        /// </summary>
        public async Task UploadProfileImage()
        {
            ServerReply Reply = JsonConvert.DeserializeObject<ServerReply>(await WebServiceCall.GetDataFromAPI("UploadProfileImage",
                new { UserId = App.objMainUserViewModel.UserId, ImageData = Convert.ToBase64String(ImageArray) }));
            SetPlayerAvatar(Reply, Reply?.ImageURL);
        }
        #endregion

        /// <summary>
        /// On the server's yes the picture is shown and the table's seat is told; otherwise its
        /// message is shown.
        /// </summary>
        private void SetPlayerAvatar(ServerReply Reply, string Avatar)
        {
            if (Reply != null && Reply.Status == "Y")
            {
                App.objMainUserViewModel.ProfileImageSource = App.objMainUserViewModel.AvatarName = Avatar;
                MessagingCenter.Send((App)Application.Current, "ChangePlayerAvatar", Avatar);
            }
            else
            {
                CustomToast.ShortMessage(Reply?.Message);
            }
        }
    }
}
