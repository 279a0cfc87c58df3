/*
 * Sets the REST client's default Authorization bearer header from the stored token and its
 * Accept-Language header from the settings.
 */
using UnityEngine;

namespace Helpers
{
    public static class RestClientHelper
    {
        public static void AddHeader()
        {
            Proyecto26.RestClient.DefaultRequestHeaders["Authorization"] = "Bearer " + PlayerPrefs.GetString("Token");
            Proyecto26.RestClient.DefaultRequestHeaders["Accept-Language"] = AllSetting.SettingVelvimex.Language;
        }
    }
}
