/*
 * Static wrappers that show toast alerts through the platform IMessage service obtained from
 * DependencyService. Each public method shows its alert only while ModCommon.IsAppActive is true.
 * If the call throws, the same text is retried through DisplayMsg, which runs on the main thread
 * and picks the alert kind from a one-character code. DisplayMsg traces its own failures through
 * ModCommon.TraceLog.
 */
using System;
using OBDAVEL.UtilityClasses;
using Xamarin.Forms;

namespace OBDAVEL.UtilityClasses
{
    public static class CustomToast
    {
        public static void ShortMessage(string message)
        {
            try
            {
                if (ModCommon.IsAppActive)
                {
                    // The second argument is handed unchanged to the platform service; the short,
                    // long and top alerts here pass 100, and the bottom alert passes 250.
                    DependencyService.Get<IMessage>().ShortAlert(message, 100);
                }
            }
            catch (Exception ex)
            {
                // Any exception is retried with code "1" on the main thread. This includes the
                // NullReferenceException thrown when no IMessage implementation is registered. The
                // retry does not check IsAppActive again.
                DisplayMsg(message, "1");
            }
        }

        public static void LongMessage(string message)
        {
            try
            {
                if (ModCommon.IsAppActive)
                {
                    DependencyService.Get<IMessage>().LongAlert(message, 100);
                }
            }
            catch (Exception ex)
            {
                DisplayMsg(message, "2");
            }
        }

        /// <summary>
        /// Unlike the other wrappers, the caller chooses the value passed as the service's second
        /// argument, with -100 as the default.
        /// </summary>
        public static void CustomeTableAlert(string message, int scaleY = -100)
        {
            try
            {
                if (ModCommon.IsAppActive)
                {
                    DependencyService.Get<IMessage>().LongAlert(message, scaleY);
                }
            }
            catch (Exception ex)
            {
                DisplayMsg(message, "2");
            }
        }

        public static void LongMessageTop(string message)
        {
            try
            {
                if (ModCommon.IsAppActive)
                {
                    DependencyService.Get<IMessage>().LongTopAlert(message, 100);
                }
            }
            catch (Exception ex)
            {
                DisplayMsg(message, "3");
            }
        }

        public static void LongMessageBottom(string message)
        {
            try
            {
                if (ModCommon.IsAppActive)
                {
                    DependencyService.Get<IMessage>().LongBottomAlert(message, 250);
                }
            }
            catch (Exception ex)
            {
                DisplayMsg(message, "4");
            }
        }

        /// <summary>
        /// Shows an alert on the main thread, chosen by code "1" short, "2" long, "3" top, "4"
        /// bottom. An unknown code shows nothing, and IsAppActive is not checked here.
        /// </summary>
        public static void DisplayMsg(string Message, string MsgType)
        {
            // The lambda runs later on the UI thread, outside any caller's try block, so it must
            // catch and trace its own exceptions.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    switch (MsgType)
                    {
                        case "1":
                            DependencyService.Get<IMessage>().ShortAlert(Message, 100);
                            break;
                        case "2":
                            DependencyService.Get<IMessage>().LongAlert(Message, 100);
                            break;
                        case "3":
                            DependencyService.Get<IMessage>().LongTopAlert(Message, 100);
                            break;
                        case "4":
                            DependencyService.Get<IMessage>().LongBottomAlert(Message, 250);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error CustomToast-LongMessageBottom " + ex.Message.ToString());
                }
            });
        }
    }
}
