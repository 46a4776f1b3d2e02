/*
 * Defines the integer event ids that are passed to IGameEventHandler.HandleEvent(int eventId,
 * object data), grouped by area into classes of constants, plus a table that maps the ids back to
 * names. Listeners switch on the id and cast the data object to whatever that event carries, so
 * the id alone decides the data's type. The constants and the table are kept by hand: a new id
 * must be added in both places, with a value no other id uses.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameEvent {
	/// <summary>
	/// Game-flow ids. They are const rather than static readonly because switch case labels need
	/// compile-time constants.
	/// </summary>
	public class Game {
		public const int Start_Game					= -2092832947;
		public const int Resume_Game				= -1518520952;
		/// <summary>
		/// RateMeTracking casts this event's data to CardGameManager, so whoever raises it must
		/// pass the finished game's manager.
		/// </summary>
		public const int End_Game					= 1991799220;
		public const int End_Round					= 1626817548;
		public const int Shoot_The_Moon				= -595290066;
		public const int Card_Played				= -1747051674;
		public const int Trick_Complete				= -293790909;
		public const int Quit_Game					= -1067983514;
		public const int Start_Round				= -442728045;
		public const int Bag_Penalty_Deducted		= 755063214;
		public const int Success_Blind_Nil			= -1038960180;
		public const int Discard_Card				= -936477585;
		public const int Bidding_Complete			= 1842256091;
		public const int Tutorial_Complete			= 1719244542;
		public const int Show_Round_Result			= -1173789389;
		public const int Open_Reward_Dialog			= 1985542055;
	}

	/// <summary>
	/// Ids for UI actions, mostly button presses, shared by every listener that switches on them.
	/// </summary>
	public class Button {
		public const int Settings							= 225577568;
		public const int Play_Hearts						= 1225346076;
		public const int More_Fun							= -1429571503;
		public const int Remove_Ads							= -1162390031;
		public const int Setting_Game_Difficulty			= -543619332;
		public const int Setting_Game_Speed					= 686664806;
		public const int Setting_Win_Condition				= -68944726;
		public const int Setting_Game_Type					= -393452741;
		public const int Setting_Music_Toggle				= -170028932;
		public const int Setting_Sound_Toggle				= -596280750;
		public const int Setting_Restore_Purchase			= -600700256;//Restore IAP
		public const int Play_Again							= 2111331921;//Play again
		public const int Match_Result_Back_Menu				= -1727978163;//Match result Back to menu
		public const int Rate_Dialog_Rate_Me				= -716196093;
		public const int Rate_Dialog_No_Thank				= -1986783488;
		public const int Rate_Dialog_Later					= 722204503;
		/// <summary>
		/// In TutorialTracking, Tutorial_No sets the page count to 1 and Tutorial_Next adds one,
		/// while Yes, Skip and Finish send the analytics event carrying that count.
		/// </summary>
		public const int Tutorial_Yes						= -1691870526;
		public const int Tutorial_No						= 1330896518;
		public const int Tutorial_Next						= -908706184;
		public const int Tutorial_Skip						= -908551932;
		public const int Tutorial_Finish					= -1613925672;
		public const int Android_Back						= 944359381;
		public const int Incentivised_Watch_Ads				= 442802623;
		public const int Incentivised_Not_Now				= -1349183511;
		public const int InGameBackToMenu					= -1208622699; //InGame Click Back To Menu button
		public const int ToolTipBidding						= 978377365;
		public const int ToolTipTrumpSelection				= 53123256;
		public const int ToolTipDiscardCard					= 1812558568;
		public const int Setting_Game_Type_Loner			= 1462951540;
		public const int Setting_Game_Type_Stick_Dealer		= 1474884620;
		public const int Setting_Game_Type_Benny			= 1453418706;
		public const int Last_Trick_Indicator_Toggled		= 1838340293;
		public const int InGameResume 						= 852109697;
		public const int InGameOpenCardRank					= -917707238;
		public const int InGameOpenTutorial					= -716120548;
		public const int TermOfService						= -747797067;
		public const int PrivacyPolicy						= -1018822979;
		public const int CardRankings						= -1578798614;
		public const int HowToPlay							= -1190603230;
		public const int Support							= -646842894;
		public const int ToolTipRankSelection				= -1777331622;
		public const int Tooltip                            = 67847718;
		public const int Toggle_Ad							= -1604896559;
	}

	/// <summary>
	/// New_Session makes RateMeTracking count a session, first resetting its data when the app
	/// version differs from the stored one.
	/// </summary>
	public class Session {
		public const int New_Session 				= -52765251;
		public const int App_Started_And_Ready		= 479787427;
	}

	/// <summary>
	/// VersionTracking rechecks the cached loader state on each of the three AsyncLoadComplete ids,
	/// so whichever loader finishes last triggers its boot step.
	/// </summary>
	public class Bootstrap {
		public const int DarkMatterBootComplete				= 876624579;
		public const int DarkMatterAdsBootComplete			= -1205103709;
		public const int AssetAsyncLoadComplete				= -108213044;
		public const int ManifestAsyncLoadComplete			= -56225333;
		public const int LocalizationAsyncLoadComplete		= 665670433;
		public const int ConnectionStatusChange				= 1483911489;
	}

	public class IAP {
		public const int Init_Success				= -3305622;
		public const int Init_Failed				= 1410546678;
		public const int Purchase_Success			= -1721791781;
		public const int Purchase_Failed			= 1770753637;
		public const int Restore_Success			= 2056386138;
		public const int Restore_Failed				= -324126970;
		public const int Begin_Purchase				= -258016369;
		public const int Clicked_Voucher_Button		= 879682010;
	}

	/// <summary>
	/// ViewTracking casts the data of all four view ids to string, the scene or dialog name, and
	/// keeps a stack of these names to report where each view was entered from.
	/// </summary>
	public class View {
		public const int SceneEnter					= -934021290;
		public const int SceneExit					= -1415593760;
		public const int DialogEnter				= 1785190918;
		public const int DialogExit					= -80951248;
	}

	/// <summary>
	/// Both ad ids carry a Dictionary&lt;string, object&gt;; ViewTracking reads "type" for both and
	/// "status" for Finish_Watch_Ad, and a missing key throws KeyNotFoundException.
	/// </summary>
	public class Ads {
		public const int Start_Watch_Ad				= 600817361;
		public const int Finish_Watch_Ad			= 1324209826;
	}

	/// <summary>
	/// Pressed_Checkpoint carries the location name as a string.
	/// </summary>
	public class Misc {
		public const int Pressed_Checkpoint			= -1781615711;
		public const int New_User_Guid				= -1248127672;
	}

	/// <summary>
	/// Reverse lookup from an event id to its constant's name as a string.
	/// </summary>
	public class All{
		public All (){}

		/// <summary>
		/// The collection initializer calls Add for each pair, so a repeated key throws when All is
		/// first used and the type then fails to initialize; an id left out only fails at lookup
		/// time.
		/// </summary>
		public static Dictionary<int, string> all = new Dictionary<int, string>() {
		{-2092832947, "Start_Game"},
		{-1518520952, "Resume_Game"},
		{1991799220, "End_Game"},
		{1626817548, "End_Round"},
		{-595290066, "Shoot_The_Moon" },
		{-1747051674, "Card_Played"},
		{-293790909, "Trick_Complete"},
		{-1067983514, "Quit_Game"},
		{-442728045, "Start_Round"},
		{755063214, "Bag_Penalty_Deducted"},
		{-1038960180, "Success_Blind_Nil"},
		{-936477585, "Discard_Card"},
		{1842256091, "Bidding_Complete"},
		{1719244542, "Tutorial_Complete"},
		{225577568, "Settings"},
		{1225346076, "Play_Hearts"},
		{-1429571503, "More_Fun"},
		{-1162390031, "Remove_Ads"},
		{-543619332, "Setting_Game_Difficulty"},
		{686664806, "Setting_Game_Speed"},
		{-68944726, "Setting_Win_Condition"},
		{-393452741, "Setting_Game_Type"},
		{-170028932, "Setting_Music_Toggle"},
		{-596280750, "Setting_Sound_Toggle"},
		{-600700256, "Setting_Restore_Purchase"},
		{2111331921, "Play_Again"},
		{-1727978163, "Match_Result_Back_Menu"},
		{-716196093, "Rate_Dialog_Rate_Me"},
		{-1986783488, "Rate_Dialog_No_Thank"},
		{722204503, "Rate_Dialog_Later"},
		{-1691870526, "Tutorial_Yes"},
		{1330896518, "Tutorial_No"},
		{-908706184, "Tutorial_Next"},
		{-908551932, "Tutorial_Skip"},
		{-1613925672, "Tutorial_Finish"},
		{944359381, "Android_Back"},
		{442802623, "Incentivised_Watch_Ads"},
		{-1349183511, "Incentivised_Not_Now"},
		{-1208622699, "InGameBackToMenu"},
		{978377365, "ToolTipBidding"},
		{53123256, "ToolTipTrumpSelection"},
		{1812558568, "ToolTipDiscardCard"},
		{1462951540, "Setting_Game_Type_Loner"},
		{1474884620, "Setting_Game_Type_Stick_Dealer"},
		{1453418706, "Setting_Game_Type_Benny"},
		{1838340293, "Last_Trick_Indicator_Toggled"},
		{852109697, "InGameResume"},
		{-917707238, "InGameOpenCardRank"},
		{-716120548, "InGameOpenTutorial"},
		{-747797067, "TermOfService"},
		{-1018822979, "PrivacyPolicy"},
		{-1578798614, "CardRankings"},
		{-1190603230, "HowToPlay"},
		{-646842894, "Support"},
		{-1777331622, "ToolTipRankSelection"},
		{67847718, "Tooltip"},
		{-52765251, "New_Session"},
		{479787427, "App_Started_And_Ready"},
		{876624579, "DarkMatterBootComplete"},
		{-1205103709, "DarkMatterAdsBootComplete"},
		{-108213044, "AssetAsyncLoadComplete"},
		{-56225333, "ManifestAsyncLoadComplete"},
		{665670433, "LocalizationAsyncLoadComplete"},
		{1483911489, "ConnectionStatusChange"},
		{-3305622, "Init_Success"},
		{1410546678, "Init_Failed"},
		{-1721791781, "Purchase_Success"},
		{1770753637, "Purchase_Failed"},
		{2056386138, "Restore_Success"},
		{-324126970, "Restore_Failed"},
		{-258016369, "Begin_Purchase"},
		{-934021290, "SceneEnter"},
		{-1415593760, "SceneExit"},
		{1785190918, "DialogEnter"},
		{-80951248, "DialogExit"},
		{600817361, "Start_Watch_Ad"},
		{1324209826, "Finish_Watch_Ad"},
		{-1173789389, "Show_Round_Result"},
		{1985542055, "Open_Reward_Dialog"},
		{-1604896559, "Toggle_Ad"},
		{879682010, "Clicked_Voucher_Button"},
		{-1781615711, "Pressed_Checkpoint"},
		{-1248127672, "New_User_Guid"}
		};
	}
}
