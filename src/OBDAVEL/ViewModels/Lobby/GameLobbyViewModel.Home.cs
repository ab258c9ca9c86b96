using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using OBDAVEL.Models;
using OBDAVEL.UtilityClasses;
using OBDAVEL.WebCall;

namespace OBDAVEL.ViewModels.Lobby
{
    /// <summary>
    /// What the home lobby asks the server for: the player's rewards page and notices.
    /// </summary>
    public partial class GameLobbyViewModel
    {
        #region GetRewardDetails()
        /// <summary>
        /// The logged-in player's rewards page; null when the server has none for the player or
        /// the call fails.
        /// </summary>
        public async Task<RewardDetails> GetRewardDetails()
        {
            RewardDetails ObjRewardDetails = null;
            try
            {
                string result = await WebServiceCall.GetDataFromAPI("GetRewardDetails", new
                {
                    UserId = App.objMainUserViewModel.UserId,
                    SkinID = App.objMainUserViewModel.SkinID
                });
                ObjRewardDetails = JsonConvert.DeserializeObject<RewardDetails>(result);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameLobbyViewModel-GetRewardDetails " + ex.Message);
            }
            return ObjRewardDetails;
        }
        #endregion

        #region GetNotifications()
        /// <summary>
        /// The notices for the logged-in player, newest first; empty when the call fails.
        /// </summary>
        public async Task<List<NotificationData>> GetNotifications()
        {
            List<NotificationData> Notifications = new List<NotificationData>();
            try
            {
                IsBusy = true;
                string result = await WebServiceCall.GetDataFromAPI("GetNotifications", new
                {
                    UserId = App.objMainUserViewModel.UserId,
                    SkinID = App.objMainUserViewModel.SkinID
                });
                Notifications = JsonConvert.DeserializeObject<List<NotificationData>>(result) ?? Notifications;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameLobbyViewModel-GetNotifications " + ex.Message);
            }
            IsBusy = false;
            return Notifications;
        }
        #endregion
    }
}
