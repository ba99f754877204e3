/*
 * Callback signatures for account results, texture downloads and parameterless actions.
 */
using UnityEngine;

public delegate void Event_UserAccount(int status, int action, string[] p, Bonus[] bonus);

public delegate void onTextureDownload(Texture2D tex, string tag);

public delegate void ActionActive();
