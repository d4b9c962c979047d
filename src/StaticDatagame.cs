/*
 * Holds game-wide constants and static state that any script can read or change: string keys, tag
 * names, numeric caps, fixed id lists and runtime flags. CurrentIndexLanguage is the key
 * SelectLanguageController uses with PlayerPrefs. The static fields keep their values for the life
 * of the process, not per instance.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StaticDatagame
{
	/// <summary>
	/// The readonly strings in this block cannot be reassigned, whereas the keys declared further
	/// down as plain static strings could be changed at runtime.
	/// </summary>
	public static readonly string UserLevel = "level";

	public static readonly string UserCurrentExp = "currentExp";

	public static readonly string UserExpNeedUpgrade = "expNeed";

	public static readonly string CurrentLevel = "currentLevel";

	public static readonly string MaxLevelMap = "maxlevelMap";

	public static readonly string Coin = "coins";

	public static readonly string Gem = "gems";

	public static readonly string Stamina = "stamina";

	public static readonly string Data = "data";

	public static readonly string BattleDeck = "battleDeck";

	public static readonly string LastMapIndex = "LastMapIndex";

	public static readonly int MaxStamina = 30;

	public static readonly int MaxEnemyCount = 40;

	public static readonly int MaxMapCountInGame = 60;

	public static readonly string EnemyLevel = "EnemyLevel";

	public static readonly string Enemycard = "EnemyCard";

	public static readonly string EnemyCardStatus = "EnemyCardStatus";

	public static readonly string EnemyMaxCount = "EnemyMaxCount";

	public static readonly string TowerTag = "Tower";

	public static readonly string BoxAttackTag = "BoxAttack";

	public static readonly int MaxSlotBattleDeck = 6;

	public static readonly string SlotBattleDeck = "SlotBattleDeck";

	public static readonly string CurrentRegion = "CurrentRegion";

	public static readonly string NotiInShop = "NotiInShop";

	public static readonly string NotiInUpgarde = "NotiInUpgarde";

	public static readonly string NotiInArena = "NotiInArena";

	public static readonly string GroundName = "Ground";

	public static readonly string FlyName = "Fly";

	/// <summary>
	/// Static initializers run in declaration order, so FlyName and GroundName, declared above, are
	/// already set when this list is built; moving them below it would fill the list with nulls.
	/// </summary>
	public static List<string> Target = new List<string>(new string[2] { FlyName, GroundName });

	public static List<int> SpellCardCollection = new List<int>(new int[5] { 11, 17, 25, 26, 27 });

	public static List<int> EnemyHide = new List<int>(new int[6] { 28, 29, 10, 12, 34, 35 });

	public static bool IsTouchInCard;

	public static bool IsFinishTouch = true;

	/// <summary>
	/// The trailing space separates a number appended to it: "LEVEL " + 3 gives "LEVEL 3".
	/// </summary>
	public static string DisplayLevel = "LEVEL ";

	public static int MaxMapIndex;

	public static float ScaleTime = 1f;

	public static bool IsPause = false;

	public static bool IsCreatGuiController = false;

	public static bool IsGuest = true;

	public static string Tutorial = "Tutorial";

	public static string StateCardInChest = "StateCardInChest";

	public static string Tutorials = "Tutorials";

	public static string HasResetCardInShop = "HasResetCardInShop";

	public static string StateRateGame = "StateRateGame";

	public static string IsReloadData = "IsReloadData";

	public static bool IsInTouch;

	/// <summary>
	/// SelectLanguageController stores a 1-based ELanguageSupport value under this key, with
	/// English being 1.
	/// </summary>
	public static string CurrentIndexLanguage = "_LangugeIndex";

	public static int TimesPerSecond = 50;

	public static int LoadingCount = 0;

	/// <summary>
	/// Starts at MaxSlotBattleDeck, which is 6. This only works because MaxSlotBattleDeck is
	/// initialized earlier in declaration order.
	/// </summary>
	public static int CurrentSlotBattleDeck = MaxSlotBattleDeck;

	public static int CurrentRegionIndex = 1;

	public static int CountNotiInShop = 0;

	public static int CountNotiInUpgrade = 0;

	public static int CountNotiInArena = 0;

	public static int CountLevelForOneRegion = 20;

	public static int CurrentMapIndex;

	public static int LevelId;

	public static string CallbackBackMenu = "CallbackBackMenu";

	public static string UnlockIslandId = "UnlockIslandId";

	public static string StateIsland1 = "StateIsland1";

	public static string StateIsland2 = "StateIsland2";

	public static string StateIsland3 = "StateIsland3";

	public static string StateGameForSale = "StateGameForSale";

	public static string StillLoginGoogle = "StillLoginGoogle";

	public static string IsMustCheckLoginGoogle = "IsMustCheckLoginGoogle";
}
