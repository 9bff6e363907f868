/*
 * Tracks player xp, level and rank using per-level xp thresholds and per-rank level caps from the
 * default data. Setup loads the saved xp and rank from the userdata, or from a fresh record if
 * none exists. Every change then goes through UpdateExperience, which announces the xp change,
 * recomputes the level from the thresholds and writes xp and rank back to the userdata record. Xp
 * is capped at the threshold of the current rank's level cap, so going past that cap needs AddRank
 * first. Battle completion messages feed reward xp in through AddXp.
 */
using UnityEngine;
using Dalrovik.Guts;
using Dalrovik.Guts.Larva;
using Dalrovik.Guts.Messages;


namespace Dortatec
{
	public class ExperienceController : MessageBehaviour
	{
		DefaultData.ExperienceController m_defaults;
		Userdata.Experience m_userdata;
		
		public int Xp { get; private set; }
		
		public int Level { get; private set; }

		public int LevelMax
		{
			get
			{
				if (m_defaults == null)
				{
					return 0;
				}

				// xpToLevel holds one threshold per level starting at level 0, so the highest
				// level is the last index; an empty list gives 0.
				int max = Mathf.Max(0, m_defaults.xpToLevel.Count - 1);
				return max;
			}
		}
		
		public int LevelXpRemaining
		{
			get
			{
				int level = Level;
				if (m_defaults == null || level == LevelMax)
				{
					return 0;
				}

				// The xp still needed for the next threshold; e.g. thresholds [0,100,250] with Xp
				// 130 at level 1 gives 250 - 130 = 120.
				int levelMaxXp = GetXpForLevel(level + 1);
				int remaining = Mathf.Max(0, levelMaxXp - Xp);
				return remaining;
			}
		}

		public bool CanLevelUp
		{
			get
			{
				int level = Level;
				if (level == LevelMax)
				{
					return false;
				}

				if (level == RankLevelMax)
				{
					return false;
				}

				return true;
			}
		}

		public Currency LevelUpCost
		{
			get
			{
				int level = Level;
				if (level == LevelMax)
				{
					return new Currency();
				}

				int xpRemaining = LevelXpRemaining;
				Currency cost = m_defaults.costs.levelUpCostPerRank.GetCost(Rank, xpRemaining);
				return cost;
			}
		}

		public float LevelPercent
		{
			get
			{
				int level = Level;
				if (level == LevelMax)
				{
					return 0.0f;
				}

				int levelMinXp = GetXpForLevel(level);
				int levelMaxXp = GetXpForLevel(level + 1);

				// Progress within the current level; e.g. thresholds 100 and 250 with Xp 130 gives
				// (130-100)/(250-100) = 0.2.
				int startingXp = (Xp - levelMinXp);
				int maxXp = (levelMaxXp - levelMinXp);
				
				float percent = Mathf.Clamp((float)startingXp / (float)maxXp, 0.0f, 1.0f);
				return percent;
			}
		}

		public int Rank { get; private set; }

		public int RankMax
		{
			get
			{
				if (m_defaults == null)
				{
					return 0;
				}

				int max = Mathf.Max(0, m_defaults.levelToRank.Count - 1);
				return max;
			}
		}

		public int RankLevelMax
		{
			get
			{
				if (m_defaults == null)
				{
					return 0;
				}

				if (m_defaults.levelToRank.Count == 0)
				{
					return 0;
				}

				// levelToRank holds the level where each rank starts, so the current rank's cap is
				// the next rank's start level, falling back to LevelMax on the last rank; e.g.
				// [0,5,10] at rank 0 caps at level 5.
				int nextRank = Rank + 1;
				int levelMax = 0;
				if (nextRank >= m_defaults.levelToRank.Count)
				{
					levelMax = LevelMax;
				}
				else
				{
					levelMax = m_defaults.levelToRank[nextRank];
				}

				return levelMax;
			}
		}

		public bool CanRankUp
		{
			get
			{
				int rank = Rank;
				if (rank == RankMax)
				{
					return false;
				}

				int level = Level;
				if (level == LevelMax)
				{
					return false;
				}

				// Ranking up is allowed only once the level has reached the current rank's cap.
				if (level != RankLevelMax)
				{
					return false;
				}

				return true;
			}
		}

		public Currency RankUpCost
		{
			get
			{
				int rank = Rank;
				if (rank == RankMax)
				{
					return new Currency();
				}

				Currency cost = m_defaults.costs.rankUpCost.GetCost(rank + 1);
				return cost;
			}
		}		

		[Inject] public UserdataController UserdataController { get; set; }
		[Inject] public DataController DataController { get; set; }
		
		
		public override void Setup()
		{
			base.Setup();
			
			if (DataController != null)
			{
				DefaultData defaults = DataController.GetByType<DefaultData>();
				if (defaults != null)
				{
					m_defaults = defaults.experienceController;
				}
			}

			if (UserdataController != null && 
				UserdataController.TheUserdata != null &&
				UserdataController.TheUserdata.experience != null)
			{
				m_userdata = UserdataController.TheUserdata.experience;
			}
			else
			{
				m_userdata = new Userdata.Experience();
			}

			LoadExperience();			
		}

		public override void Begin()
		{
			base.Begin();
		}


		[Message(MessagePriority.Default)]
		public void OnBattleCompletedMessage(BattleCompletedMessage message)
		{
			int xp = message.ScoreState.rewardXP;
			AddXp(xp);
		}		
		
		public bool AddXp(int xp)
		{
			if (m_defaults == null || xp <= 0)
			{
				return false;
			}

			int levelMax = RankLevelMax;
			if (Level == levelMax || m_defaults.xpToLevel.Count == 0)
			{
				return false;
			}

			// Xp is clamped to the cap level's threshold, so extra xp is dropped rather than
			// banked; e.g. threshold 500, Xp 480, adding 50 gives 500.
			int maxXp = GetXpForLevel(levelMax);
			Xp = Mathf.Min(maxXp, Xp + xp);
			UpdateExperience();
			
			return true;
		}


		public bool AddRank()
		{
			if (CanRankUp == false)
			{
				return false;
			}

			Rank = Rank + 1;
			UpdateExperience();
			
			SendMessage(new ExperienceRankChangedMessage());
			return true;
		}
		
		
		int GetXpForLevel(int level)
		{
			if (m_defaults == null || level < 0)
			{
				return 0;
			}
			
			if (m_defaults.xpToLevel.Count == 0)
			{
				return 0;
			}

			if (level > LevelMax)
			{
				return 0;
			}

			int xp = m_defaults.xpToLevel[level];
			return xp;
		}


		void LoadExperience()
		{
			Xp = m_userdata.xp;
			Rank = m_userdata.rank;

			UpdateExperience();
		}
		
		void UpdateExperience()
		{
			SendMessage(new ExperienceXpChangedMessage());
			UpdateLevel();
			UpdateUserdata();
		}
		
		void UpdateLevel()
		{
			if (m_defaults == null)
			{
				return;
			}

			int orginalLevel = Level;
			int level = orginalLevel;

			// Keeps the last index whose threshold is at or below Xp and stops at the first one
			// above it, so the thresholds must ascend for the level to come out right.
			for (int i = 0; i < m_defaults.xpToLevel.Count; ++i)
			{
				if (m_defaults.xpToLevel[i] > Xp)
				{
					break;
				}
				level = i;
			}

			if (level != orginalLevel)
			{
				Level = level;

				SendMessage(new ExperienceLevelChangedMessage());
			}
		}
		
		void UpdateUserdata()
		{
			m_userdata.xp = Xp;
			m_userdata.rank = Rank;
		}
	}
}
