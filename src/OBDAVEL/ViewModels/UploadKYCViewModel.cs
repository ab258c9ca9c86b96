using System;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using OBDAVEL.Models;
using OBDAVEL.UtilityClasses;
using OBDAVEL.WebCall;

namespace OBDAVEL.ViewModels
{
    /// <summary>
    /// The KYC form of the logged-in player: the two document images, the PAN and Aadhaar
    /// numbers and the name, sent to the server, and the note the server has for the player.
    /// </summary>
    public class UploadKYCViewModel : ChangePropertyClass
    {
        #region Properties
        private bool _isShowLoadrPage;
        public bool IsShowLoadrPage
        {
            get { return _isShowLoadrPage; }
            set { SetProperty(ref _isShowLoadrPage, value, "IsShowLoadrPage"); }
        }

        private string _panCardNumber;
        public string PANCardNumber
        {
            get { return _panCardNumber; }
            set { SetProperty(ref _panCardNumber, value, "PANCardNumber"); }
        }

        private string _adharCardNumber;
        public string AdharCardNumber
        {
            get { return _adharCardNumber; }
            set { SetProperty(ref _adharCardNumber, value, "AdharCardNumber"); }
        }

        private string _playerFirstName;
        public string PlayerFirstName
        {
            get { return _playerFirstName; }
            set { SetProperty(ref _playerFirstName, value, "PlayerFirstName"); }
        }

        private string _playerLastName;
        public string PlayerLastName
        {
            get { return _playerLastName; }
            set { SetProperty(ref _playerLastName, value, "PlayerLastName"); }
        }

        private string _kycNote;
        public string KYCNote
        {
            get { return _kycNote; }
            set { SetProperty(ref _kycNote, value, "KYCNote"); }
        }

        /// <summary>The picked files of the PAN card and of the Aadhaar card; null while none is picked.</summary>
        public string PanCardFile { get; set; }
        public string AdharCardFile { get; set; }
        #endregion

        #region Server
        /// <summary>The player's KYC as the server holds it: the names, numbers and note.</summary>
        public async Task LoadKYCDetails()
        {
            KYCDetails ObjDetails = await Ask("GetKYCDetails", new { App.objMainUserViewModel.UserId });
            if (ObjDetails == null)
                return;
            PlayerFirstName = ObjDetails.FirstName;
            PlayerLastName = ObjDetails.LastName;
            PANCardNumber = ObjDetails.PANCardNumber;
            AdharCardNumber = ObjDetails.AdharCardNumber;
            KYCNote = ObjDetails.KYCNote;
        }

        /// <summary>Uploads the form with both images; the server's note shows, its message as a toast.</summary>
        public async Task SubmitKYC()
        {
            KYCDetails ObjDetails = await Ask("UploadKYCDocument", new
            {
                App.objMainUserViewModel.UserId,
                PANCardNumber,
                AdharCardNumber,
                FirstName = PlayerFirstName,
                LastName = PlayerLastName,
                PanCardImage = ReadFile(PanCardFile),
                AdharCardImage = ReadFile(AdharCardFile)
            });
            if (ObjDetails == null)
                return;
            KYCNote = ObjDetails.KYCNote;
            if (!string.IsNullOrEmpty(ObjDetails.Message))
                CustomToast.ShortMessage(ObjDetails.Message);
        }

        private static string ReadFile(string FileName)
        {
            return string.IsNullOrEmpty(FileName) ? null : Convert.ToBase64String(File.ReadAllBytes(FileName));
        }

        private async Task<KYCDetails> Ask(string Method, object Request)
        {
            try
            {
                IsShowLoadrPage = true;
                return JsonConvert.DeserializeObject<KYCDetails>(await WebServiceCall.GetDataFromAPI(Method, Request));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error UploadKYCViewModel-" + Method + " " + ex.Message.ToString());
                return null;
            }
            finally
            {
                IsShowLoadrPage = false;
            }
        }
        #endregion
    }
}
