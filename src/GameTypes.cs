/*
 * Gathers the game's shared enums, structs, delegates and an interface, none of which hold
 * behavior of their own. They cover Android and Google Play results and states, store products and
 * purchase callbacks, ad placement tags, languages, character parts and hair styles, gameplay
 * elements, power-ups and tk2d tile flags. Most enums use implicit values counting from zero in
 * declaration order. Reordering or inserting members therefore changes the numbers that stored or
 * cast values map to, while the enums with explicit values keep theirs.
 */
using UnityEngine;

public enum AN_LicenseRequestResult
{
	RESULT_LICENSED,
	RESULT_RETRY,
	RESULT_NOT_LICENSED,
	ERROR_CHECK_IN_PROGRESS,
	ERROR_INVALID_PACKAGE_NAME,
	ERROR_INVALID_PUBLIC_KEY,
	ERROR_MISSING_PERMISSION,
	ERROR_NON_MATCHING_UID,
	ERROR_NOT_MARKET_MANAGED,
	ERROR_UNKNOWN
}

public enum AN_PlusBtnAnnotation
{
	ANNOTATION_NONE,
	ANNOTATION_BUBBLE,
	ANNOTATION_INLINE
}

public enum AN_PlusBtnSize
{
	SIZE_SMALL,
	SIZE_MEDIUM,
	SIZE_TALL,
	SIZE_STANDARD
}

public enum AdroidActivityResultCodes
{
	/// <summary>
	/// RESULT_OK is -1 and RESULT_CANCELED 0, the same numbers Android's Activity uses, so an int
	/// result code casts straight to this enum.
	/// </summary>
	RESULT_OK = -1,
	RESULT_CANCELED = 0,
	RESULT_FIRST_USER = 1
}

public enum AdsTag
{
	on_launch,
	after_gameover,
	after_finish_level,
	open_shop,
	close_custom_window
}

public enum Align
{
	Left,
	Center,
	Right
}

public enum AndroidCameraImageFormat
{
	JPG,
	PNG
}

public enum AndroidDialogResult
{
	YES,
	NO,
	RATED,
	REMIND,
	DECLINED,
	CLOSED
}

/// <summary>
/// Receives whether the purchase succeeded together with the product identifier it concerned.
/// </summary>
public delegate void BuyProductResponseCallback(bool success, string productIdentifier);

/// <summary>
/// Being a struct, a CharacterPart read from an array is a copy, so setting IsUnlocked on it leaves
/// the stored element unchanged until written back. In a new value IsUnlocked is false and
/// unlockCost 0.
/// </summary>
[System.Serializable]
public struct CharacterPart
{
	public string name;

	public GameObject part;

	public int unlockCost;

	public bool IsUnlocked;

	public GameObject fx;
}

public enum CharactersName
{
	MusicBoy,
	FemaleCharacter
}

public enum ElementType
{
	Trampoline,
	GravityReverse
}

public enum EventRecordStatus
{
	/// <summary>
	/// Failed is 0, so an unset EventRecordStatus reads as Failed.
	/// </summary>
	Failed,
	Recorded,
	UniqueCountExceeded,
	ParamsCountExceeded,
	LogCountExceeded,
	LoggingDelayed
}

/// <summary>
/// Pairs one tk2d font with the languages it serves; language is an array, so one font can cover
/// several LanguagesList entries.
/// </summary>
[System.Serializable]
public struct FontData
{
	public tk2dFontData fontData;

	public LanguagesList[] language;
}

public enum GADBannerSize
{
	/// <summary>
	/// Starts at 1, so default(GADBannerSize), which is 0, matches no named size.
	/// </summary>
	BANNER = 1,
	SMART_BANNER = 2,
	FULL_BANNER = 3,
	LEADERBOARD = 4,
	MEDIUM_RECTANGLE = 5
}

public enum GADInAppResolution
{
	RESOLUTION_SUCCESS,
	RESOLUTION_FAILURE,
	RESOLUTION_INVALID_PRODUCT,
	RESOLUTION_CANCELLED
}

public enum GPAchievementState
{
	STATE_UNLOCKED,
	STATE_REVEALED,
	STATE_HIDDEN
}

public enum GPAchievementType
{
	TYPE_STANDARD,
	TYPE_INCREMENTAL
}

public enum GPBoardTimeSpan
{
	/// <summary>
	/// Values are explicit, so TODAY is 0 and ALL_TIME 2 even though they are listed in reverse;
	/// casts follow the numbers, not the listing.
	/// </summary>
	ALL_TIME = 2,
	WEEK = 1,
	TODAY = 0
}

public enum GPCollectionType
{
	GLOBAL,
	FRIENDS
}

public enum GPConnectionState
{
	STATE_UNCONFIGURED,
	STATE_DISCONNECTED,
	STATE_CONNECTING,
	STATE_CONNECTED
}

public enum GPGameRequestType
{
	TYPE_GIFT = 1,
	TYPE_WISH = 2
}

public enum GPLogLevel
{
	VERBOSE,
	INFO,
	WARNING,
	ERROR
}

public enum GP_AppStateStatusCodes
{
	/// <summary>
	/// Numbers are not contiguous: nothing is named 8 to 13 or 16 to 1999, so casting such an int
	/// yields an unnamed value that Enum.IsDefined rejects.
	/// </summary>
	STATUS_OK = 0,
	STATUS_INTERNAL_ERROR = 1,
	STATUS_CLIENT_RECONNECT_REQUIRED = 2,
	STATUS_NETWORK_ERROR_STALE_DATA = 3,
	STATUS_NETWORK_ERROR_NO_DATA = 4,
	STATUS_NETWORK_ERROR_OPERATION_DEFERRED = 5,
	STATUS_NETWORK_ERROR_OPERATION_FAILED = 6,
	STATUS_DEVELOPER_ERROR = 7,
	STATUS_INTERRUPTED = 14,
	STATUS_TIMEOUT = 15,
	STATUS_WRITE_OUT_OF_DATE_VERSION = 2000,
	STATUS_WRITE_SIZE_EXCEEDED = 2001,
	STATUS_STATE_KEY_NOT_FOUND = 2002,
	STATUS_STATE_KEY_LIMIT_EXCEEDED = 2003
}

public enum GP_GamesActivityResultCodes
{
	/// <summary>
	/// The first three values match AdroidActivityResultCodes; the remaining codes start at 10001.
	/// </summary>
	RESULT_OK = -1,
	RESULT_CANCELED = 0,
	RESULT_FIRST_USER = 1,
	RESULT_RECONNECT_REQUIRED = 10001,
	RESULT_SIGN_IN_FAILED = 10002,
	RESULT_LICENSE_FAILED = 10003,
	RESULT_APP_MISCONFIGURED = 10004,
	RESULT_LEFT_ROOM = 10005,
	RESULT_NETWORK_FAILURE = 10006,
	RESULT_SEND_REQUEST_FAILED = 10007,
	RESULT_INVALID_ROOM = 10008
}

public enum GP_InvitationType
{
	INVITATION_TYPE_REAL_TIME,
	INVITATION_TYPE_TURN_BASED
}

public enum GP_QuestSortOrder
{
	SORT_ORDER_RECENTLY_UPDATED_FIRST,
	SORT_ORDER_ENDING_SOON_FIRST
}

public enum GP_QuestState
{
	STATE_UPCOMING = 1,
	STATE_OPEN = 2,
	STATE_ACCEPTED = 3,
	STATE_COMPLETED = 4,
	STATE_EXPIRED = 5,
	STATE_FAILED = 6
}

public enum GP_RTM_MessageType
{
	/// <summary>
	/// GP_RTM_MessageType and GP_RTM_PackageType both hold two members at 0 and 1, so an int cast
	/// converts one to the other.
	/// </summary>
	Reliable,
	Unreliable
}

public enum GP_RTM_PackageType
{
	RELIABLE,
	UNRELIABLE
}

public enum GP_RTM_ParticipantStatus
{
	STATUS_NOT_INVITED_YET,
	STATUS_INVITED,
	STATUS_JOINED,
	STATUS_DECLINED,
	STATUS_LEFT,
	STATUS_FINISHED,
	STATUS_UNRESPONSIVE
}

public enum GP_RTM_RoomStatus
{
	/// <summary>
	/// ROOM_VARIANT_DEFAULT sits at -1, below the statuses, which run from 0 to 3.
	/// </summary>
	ROOM_VARIANT_DEFAULT = -1,
	ROOM_STATUS_INVITING = 0,
	ROOM_STATUS_AUTO_MATCHING = 1,
	ROOM_STATUS_CONNECTING = 2,
	ROOM_STATUS_ACTIVE = 3
}

public enum GP_TBM_MatchStatus
{
	MATCH_STATUS_AUTO_MATCHING,
	MATCH_STATUS_ACTIVE,
	MATCH_STATUS_COMPLETE,
	MATCH_STATUS_EXPIRED,
	MATCH_STATUS_CANCELED
}

public enum GP_TBM_MatchTurnStatus
{
	MATCH_TURN_STATUS_INVITED,
	MATCH_TURN_STATUS_MY_TURN,
	MATCH_TURN_STATUS_THEIR_TURN,
	MATCH_TURN_STATUS_COMPLETE
}

public enum GP_TBM_MatchesSortOrder
{
	SORT_ORDER_MOST_RECENT_FIRST,
	SORT_ORDER_SOCIAL_AGGREGATION
}

public enum GoogleGender
{
	Unknown,
	Male,
	Female
}

public enum GooglePurchaseState
{
	PURCHASED,
	CANCELED,
	REFUNDED
}

public enum Hairs
{
	/// <summary>
	/// None is 0, the value of a Hairs field that was never set.
	/// </summary>
	None,
	FoxyHair,
	YellowHair,
	MusicBoyHair,
	RedCap,
	GasMask,
	CyborgMask,
	GuyFawkesMask,
	Viking,
	Toad,
	Sage,
	MarilynMonroe,
	Knight,
	BeardedMan,
	Batka,
	Geisha,
	Solder,
	Cosmonaut,
	Mummy,
	SigarMan,
	Queen,
	Arrow,
	Bandit,
	Vampire
}

public enum LanguagesList
{
	/// <summary>
	/// CH is 0 and US is 14; inserting a language shifts every later number.
	/// </summary>
	CH,
	DE,
	ES,
	FR,
	ID,
	IT,
	JP,
	KR,
	MY,
	PL,
	PT,
	RU,
	TR,
	UK,
	US
}

public delegate void LoadProducsResponseCallback(ProductIAP[] products);

public enum LogLevel
{
	None,
	CriticalOnly,
	Debug,
	All
}

public interface OneSignalPlatform
{
	void SetLogLevel(OneSignal.LOG_LEVEL logLevel, OneSignal.LOG_LEVEL visualLevel);

	void RegisterForPushNotifications();

	void SendTag(string tagName, string tagValue);

	void SendTags(System.Collections.Generic.IDictionary<string, string> tags);

	void GetTags();

	void DeleteTag(string key);

	void DeleteTags(System.Collections.Generic.IList<string> keys);

	void OnApplicationPause(bool paused);

	void IdsAvailable();

	void FireNotificationReceivedEvent(string jsonString, OneSignal.NotificationReceived notificationReceived);
}

/// <summary>
/// Internal, so only code in the same assembly can use these states.
/// </summary>
internal enum PlayerState
{
	Run,
	Jump,
	Land,
	Fall
}

public enum PowerUpType
{
	JetPack,
	SkateBoard
}

public delegate void RestoreProducsResponseCallback(string[] products);

public enum RewardVideoPlace
{
	Shop,
	DailyBonus,
	Checkpoint
}

public enum SKU
{
	/// <summary>
	/// Enum.ToString returns each name as written, for example "add_1k_coins", so renaming a member
	/// changes that text.
	/// </summary>
	remove_ads,
	add_1k_coins,
	add_5k_coins,
	add_15k_coins,
	add_50k_coins,
	unlock_all_characters
}

public enum ScreenPosition
{
	UpperLeft,
	UpperMiddle,
	UpperRight,
	Left,
	Middle,
	Right,
	LowerLeft,
	LowerMiddle,
	LowerRight
}

public enum SfxType
{
	CLICK_POSITIVE,
	CLICK_NIGATIVE,
	DEATH,
	LEVEL_COMPLETE,
	NEW_CHARACTER
}

public enum TextType
{
	Category,
	Detail
}

public enum UserGender
{
	None,
	Male,
	Female
}

public enum ValueType
{
	None,
	Color,
	Int,
	Float,
	String,
	Vector3,
	GameObject
}

public enum Zones
{
	Hell
}

/// <summary>
/// Each flag is a single bit, so flags combine with |. For example, FlipX|Rot90 is 83886080, and
/// None is 0 with no bit set.
/// </summary>
[System.Flags]
public enum tk2dTileFlags
{
	None = 0,
	/// <summary>
	/// FlipX, FlipY and Rot90 occupy bits 24, 25 and 26, leaving bits 0 to 23 free of these flags.
	/// </summary>
	FlipX = 1 << 24,
	FlipY = 1 << 25,
	Rot90 = 1 << 26
}

public enum toastLength
{
	/// <summary>
	/// LENGTH_SHORT is 0, so default(toastLength) is the short length.
	/// </summary>
	LENGTH_LONG = 1,
	LENGTH_SHORT = 0
}
