using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Newtonsoft.Json;
using OBDAVEL.Models;
using OBDAVEL.UtilityClasses;
using OBDAVEL.WebCall;

namespace OBDAVEL.ViewModels.Profile
{
    /// <summary>
    /// The player's game sessions for the career page.
    /// </summary>
    public class CareerViewModel : ChangePropertyClass
    {
        public ObservableCollection<SessionData> SessionList { get; } = new ObservableCollection<SessionData>();

        /// <summary>
        /// The logged-in player's sessions from the server, the last one first.
        /// </summary>
        public async Task GetSessionData()
        {
            try
            {
                string Response = await WebServiceCall.GetDataFromAPI("GetPlayerSessions", new { UserId = App.objMainUserViewModel.UserId });
                SessionList.Clear();
                foreach (SessionData Session in JsonConvert.DeserializeObject<SessionData[]>(Response) ?? new SessionData[0])
                    SessionList.Add(Session);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CareerViewModel-GetSessionData " + ex.Message.ToString());
            }
        }
    }
}
