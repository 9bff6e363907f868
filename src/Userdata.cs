/*
 * Holds the player's saved state as nested classes with public fields and default values. Every
 * section is created with its owner, so freshly built data has no null sections or collections.
 * Within Userdata, the names Zone, Battle and Currency resolve to the nested classes, not to any
 * same-named imported type.
 */
using System.Collections.Generic;
using Dalrovik.Guts.PTree;
using Dortatec.Battle;

public class Userdata
{
	public Audio audio = new Audio();
	public Ratings ratings = new Ratings();
	public Battles battles = new Battles();
	public Cards cards = new Cards();
	public Currency currency = new Currency();
	public Experience experience = new Experience();
	public DailyReward dailyReward = new DailyReward();
	public Analytics analytics = new Analytics();
	public Tutorial tutorial = new Tutorial();

	public class Analytics
	{
		public int totalBattlesStarted = 0;
		public Dictionary<string, int> battleAttempts = new Dictionary<string, int>(); // zone guid, count
		public int numIAPs = 0;
		public int itemSinceIAP = -1;
	}

	public class Audio
	{
		public float musicVolume = 1.0f;
		public float soundVolume = 1.0f;
	}

	public class Battles
	{
		/// <summary>
		/// String-keyed maps; lookups for unknown keys need TryGetValue or ContainsKey, since the
		/// indexer throws.
		/// </summary>
		public Dictionary<string, Zone> zones = new Dictionary<string, Zone>();
		public Dictionary<string, Battle> battles = new Dictionary<string, Battle>();
		public string currentBattle = string.Empty;
	}
	
	public class Zone
	{
		public int depth = 0;
		public int furthestDepth = 0;

		// The player has actually started this zone
		public bool seen = false;
	}

	public class Battle
	{
		public int score = 0;
		/// <summary>
		/// Battles start locked until something clears this flag.
		/// </summary>
		public bool locked = true;
	}

	public class Card
	{
		public string cardDataGuid;
		public int level;
	}

	public class Cards
	{
		public Dictionary<string, Card> cards = new Dictionary<string, Card>();

		public List<string> equippedCards = new List<string>();

		public int cardLimit;
	}

	public class Currency
	{
		/// <summary>
		/// Amounts are unsigned, so totals cannot go below zero, and subtracting past zero wraps
		/// around in unchecked code.
		/// </summary>
		public Dictionary<string, ulong> currency = new Dictionary<string, ulong>();
		public Dictionary<string, ulong> earnedToDate = new Dictionary<string, ulong>(); // Gets incremented when currency > old currency

		public bool infiniteEnergy = false;

		public double lastEnergyUptime = 0;
	}

	public class DailyReward
	{
		public int daysSoFar = 0;
		public int totalConsecutive = 0;
		public int year = 1970;
		public int month = 1;
		public int day = 1;
	}

	public class Experience
	{
		public int xp = 0;
		public int rank;
	}

	public class Tutorial
	{
		public bool introShown = false;
		public bool gaveFreeToken = false;
		public bool weaponTutorialComplete = false;
	}

	public class Ratings
	{
		public int wins = 0;
		public bool farEnoughToRate = false;
		public bool everHitYes = false;
	}
}
