/*
 * Holds the app id and channel set on the KBI instance and exposes them statically. AppUrl builds
 * a store page address from the app id on iPhone and from the package identifier on Android, and
 * returns a fixed web address on other platforms.
 */
using UnityEngine;

namespace VELMENEX.DevKit.APP
{
    public class Manager : KBI<Manager>
    {
        public string appid;
        public string channel;

        public static string AppId
        {
            get { return Instance.appid; }
        }
        public static string Channel
        {
            get { return Instance.channel; }
        }
        public static string AppUrl
        {
            get
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.IPhonePlayer:
                        return "https://itunes.apple.com/app/id" + AppId;
                    case RuntimePlatform.Android:
                        return "https://play.google.com/store/apps/details?id=" + Application.identifier;
                    default:
                        break;
                }
                return "https://www.baidu.com/";
            }
        }
    }
}
