/*
 * Builds Graph API request paths for pictures, friends and profile fields, and parses the "data"
 * array out of a JSON response with MiniJSON.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook.MiniJSON;

public class Util : ScriptableObject {


    public static string getPictureURL(string facebookID, int? width = null, int? height = null, string type = null) {
        // Any size or type arguments are appended after a "?g" marker. For example, ID "42" with
        // width 50 gives "/42/picture?g&width=50", and no arguments give just "/42/picture".
        string url = string.Format("/{0}/picture", facebookID);
        string query = width != null ? "&width=" + width.ToString() : String.Empty;
        query += height != null ? "&height=" + height.ToString() : String.Empty;
        query += type != null ? "&type=" + type : String.Empty;
        if (query != String.Empty)
            url += ("?g" + query);
        return url;
    }


    public static string getUserFriendList() {
        // Asks for up to 500 friends, each with ID, name and picture.
        return "me/friends?fields=id,name,picture&limit=500";
    }

    /// <summary>
    /// Returns the "data" list as parsed, or null when the response has no "data" key.
    /// </summary>
    public static List<object> deserializeList(String jsonResponce) {
        object obj = null;
        List<object> templist = new List<object>();
        Dictionary<string, object> dict = Json.Deserialize(jsonResponce) as Dictionary<string, object>;
        if (dict.TryGetValue("data", out obj)) {
            templist.Clear();
            templist = (List<object>)dict["data"];
            return templist;
        } else {
            return null;
        }
    }
    public static String getUserProfileInfo() {
        return "/me?fields=id,first_name";
    }
}
