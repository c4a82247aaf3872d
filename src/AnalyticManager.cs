/*
 * Holds the design event names used across the game as static strings and forwards events to
 * GameAnalytics as design events, with or without a numeric value. Names starting with UI_ cover
 * buttons, screens and toggles, and those starting with GD_ cover play data such as time, score,
 * level and kills.
 */
using UnityEngine;
using GameAnalyticsSDK;

public static class AnalyticManager
{
    #region Static Variables

    /// <summary>
    /// Readonly fields give every caller one shared spelling of each event name.
    /// </summary>
    public static readonly string PlayButtonClicked = "UI_Button_Play";
    public static readonly string StartBiggerButtonClicked = "UI_Button_StartBigger";
    public static readonly string CloseStartBiggerButtonClicked = "UI_Button_Close_StartBigger";
    public static readonly string ReviveButtonClicked = "UI_Button_Revive";
    public static readonly string CloseReviveButtonClicked = "UI_Button_Close_Revive";
    
    public static readonly string OpenFacebookPageForSkin = "UI_Skin_Button_OpenFacebookPage";
    public static readonly string OpenTwitterPageForSkin = "UI_Skin_Button_OpenTwitterPage";
    public static readonly string ShareSkinOnFacebook = "UI_Button_ShareSkinOnFacebook";
    public static readonly string ShareSkinOnTwitter = "UI_Button_ShareSkinOnTwitter";

    public static readonly string PlayTime = "GD_PlayTime";
    public static readonly string LastScore = "GD_Last_Score";
    public static readonly string LastLevel = "GD_Last_Level";
    public static readonly string LastKill = "GD_Last_Kill";

    public static readonly string SwitchControllerDynamic = "UI_Toggle_SwitchController_Dynamic";
    public static readonly string SwitchControllerStatic = "UI_Toggle_SwitchController_Static";

    public static readonly string StartBiggerScreenOpened = "UI_Screen_StartBigger";

    public static readonly string ReviveScreenOpened = "UI_Screen_ReviveScreen";

    public static readonly string ControllerTypeStatic = "GD_ControllerType_Static";
    public static readonly string ControllerTypeDynamic = "GD_ControllerType_Dynamic";

    public static readonly string BackButtonPressed = "UI_BackPressed";
    public static readonly string ExitFromGame = "UI_ExitFromGame";

    public static readonly string OpenFacebookPage = "UI_Button_OpenFacebookPage";
    public static readonly string OpenTwitterPage = "UI_Button_OpenTwitterPage";
    public static readonly string ShareGame = "UI_Button_ShareGame";
    public static readonly string RateGame = "UI_Button_RateGame";

    /// <summary>
    /// Attaches value to the event so it is recorded as a number alongside the name.
    /// </summary>
    public static void SendEvent(string eventName, float value)
    {
        GameAnalytics.NewDesignEvent(eventName, value);
    }

    /// <summary>
    /// Name-only overload; AdManager sends all of its ad events through this one.
    /// </summary>
    public static void SendEvent(string eventName)
    {
        GameAnalytics.NewDesignEvent(eventName);
    }

    #endregion Static Variables


}
