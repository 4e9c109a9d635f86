/*
 * Keeps the player's saved progress in a single instance that survives scene loads: mute flags,
 * per-level coins, best scores and locks, achievement bits and counters. Awake allocates the
 * arrays, resets them, then loads from PlayerPrefs with the reset values as defaults. Start then
 * pushes the mute flags to SoundManager and recomputes the coin totals. Each setter writes its own
 * key right away, and each level's data is stored as one packed integer.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProfileData : MonoBehaviour {
	public static ProfileData instance;
	public static int s_worldsCount = 15;
	public static int s_levelsCount = 25;

	[HideInInspector]
	public bool m_iCloudEnabled = true;

	#region "Save/Load"
	[HideInInspector]
	public bool m_muteMusic;
	[HideInInspector]
	public bool m_muteSound;
	[HideInInspector]
	public int m_totalCoins;
	[HideInInspector]
	public int[] m_worldCoins;
	[HideInInspector]
	public int[,] m_levelCoins;
	[HideInInspector]
	public int[,] m_levelScore;
	[HideInInspector]
	public bool[,] m_levelBlocked;
	[HideInInspector]
	public int m_achievementMask;
	[HideInInspector]
	public int m_balloonsPopped;
	[HideInInspector]
	public int m_cloudsRide;
	[HideInInspector]
	public int m_loseLives;
	[HideInInspector]
	public int m_killedEnemies;
	bool m_showRateUs;
	#endregion

	void Awake() {
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(gameObject);
			
			m_worldCoins = new int[s_worldsCount];
			m_levelCoins = new int[s_worldsCount, s_levelsCount];
			m_levelScore = new int[s_worldsCount, s_levelsCount];
			m_levelBlocked = new bool[s_worldsCount, s_levelsCount];
			// Reset must come before loading, because loadData passes the current values as
			// fallbacks for missing keys.
			resetData();
			loadData();
			m_iCloudEnabled = false;
		} else {
			// A second copy, as when a scene holding this object is loaded again, is switched off
			// so the first copy keeps its data.
			gameObject.SetActive(false);
		}
	}
	// Use this for initialization
	void Start () {
		useLoadedData();
	}

	void useLoadedData() {
		SoundManager.instance.muteMusic(m_muteMusic);
		SoundManager.instance.muteSfx(m_muteSound);
		calculateCoinsTotals();
	}

	void resetData() {
		m_totalCoins = 0;
		for(int i = 0; i < s_worldsCount; i++) {
			m_worldCoins[i] = 0;
			for(int j = 0; j < s_levelsCount; j++) {
				m_levelCoins[i, j] = 0;
				m_levelScore[i, j] = 0;
				m_levelBlocked[i, j] = true;

			}
		}
		// Only the first level of the first world starts unlocked.
		m_levelBlocked[0, 0] = false;
		
		m_achievementMask = 0;
		m_balloonsPopped = 0;
		m_cloudsRide = 0;
		m_loseLives = 0;
		m_killedEnemies = 0;
	}
	void saveData() {
		PlayerPrefs.SetInt("m_iCloudEnabled", m_iCloudEnabled ? 1 : 0);
		SetInt("m_muteMusic", m_muteMusic?1:0);
		SetInt("m_muteSound", m_muteSound?1:0);
		for(int i = 0; i < s_worldsCount; i++) {
			for(int j = 0; j < s_levelsCount; j++) {
				saveLevelFusedValues(i, j);
			}

		}
		SetInt("m_achievementMask", m_achievementMask);
		SetInt("m_balloonsPopped", m_balloonsPopped);
		SetInt("m_cloudsRide", m_cloudsRide);
		SetInt("m_loseLives", m_loseLives);
		SetInt("m_killedEnemies", m_killedEnemies);
	}
	void loadData() {
		m_iCloudEnabled = PlayerPrefs.GetInt("m_iCloudEnabled", m_iCloudEnabled ? 1 : 0) == 1;
		m_muteMusic = GetInt("m_muteMusic", m_muteMusic?1:0) == 1;
		m_muteSound = GetInt("m_muteSound", m_muteSound?1:0) == 1;
		for(int i = 0; i < s_worldsCount; i++) {
			for(int j = 0; j < s_levelsCount; j++) {
				string fusedKey = "levelFused"+i+"_"+j;
				// Packed layout: score in bits 0 to 23, the blocked flag in bit 24, coins from bit
				// 25 up. Coins 2, unblocked and score 1500 give (2 << 25) + 1500 = 67110364, which
				// decodes back to score 1500, flag 0 and coins 2.
				int fused= m_levelCoins[i, j] << 25 | (m_levelBlocked[i, j]?1:0) << 24 | m_levelScore[i, j];
				fused = GetInt(fusedKey, fused);
				m_levelScore[i, j] = ( fused & 0x00FFFFFF ); 
				m_levelCoins[i, j] = fused >> 25;
				m_levelBlocked[i, j] = ((fused >> 24) & 1) == 1;
			}
			
		}
		m_achievementMask = GetInt("m_achievementMask", 0);
		m_balloonsPopped = GetInt("m_balloonsPopped", 0);
		m_cloudsRide = GetInt("m_cloudsRide", 0);
		m_loseLives = GetInt("m_loseLives", 0);
		m_killedEnemies = GetInt("m_killedEnemies", 0);

	}
	void saveLevelFusedValues(int world, int level) {
		string fusedKey = "levelFused"+world+"_"+level;
		int fused= m_levelCoins[world, level] << 25 | (m_levelBlocked[world, level]?1:0) << 24 | m_levelScore[world, level];
		SetInt(fusedKey, fused);
	}

	/// <summary>
	/// Sums per-level coins into per-world totals and those into the overall total. Run it after
	/// any coin change so the totals stay in step.
	/// </summary>
	public void calculateCoinsTotals() {
		m_totalCoins = 0;
		for(int i = 0; i < s_worldsCount; i++) {
			m_worldCoins[i] = 0;
			for(int j = 0; j < s_levelsCount; j++) {
				m_worldCoins[i] += m_levelCoins[i, j];
			}
			m_totalCoins += m_worldCoins[i];
		}
	}


	/// <summary>
	/// Writes the reset values over every stored key, then reapplies the mute settings and totals
	/// as at startup.
	/// </summary>
	public void resetProfile() {
		resetData();
		saveData();
		useLoadedData();
	}
	public void setMuteMusic(bool value) {
		m_muteMusic = value;
		SetInt("m_muteMusic", m_muteMusic?1:0);
	}
	public void setMuteSound(bool value) {
		m_muteSound = value;
		SetInt("m_muteSound", m_muteSound?1:0);
	}
	public void setLevelUnblocked(int world, int level) {
		// An already unlocked level returns early, so nothing is rewritten or logged twice.
		if(!m_levelBlocked[world, level]) {
			return;
		}
		m_levelBlocked[world, level] = false;
		saveLevelFusedValues(world, level);
		
		// Every fifth level logs an analytics event whose id is world*100 plus level, both counted
		// from 1. For example, world 0, level 4 gives 105.
		if((level+1)%5 == 0) {
			Dictionary<string, string> eventPars = new Dictionary<string, string>();
			int bigLevel = (world+1)*100+level+1;
			eventPars.Add("Level", ""+bigLevel);
			FlurryAndroid.logEvent("Unlock Level", eventPars);
		}
	}
	public bool setLevelScore(int world, int level, int score) {
		// Only a higher score is stored. An equal or lower score returns false, and a new best
		// also updates the world's leaderboard.
		if(m_levelScore[world, level] >= score) {
			return false;
		}
		m_levelScore[world, level] = score;
		saveLevelFusedValues(world, level);
		UpdateLeaderboards(world);
		return true;
	}
	public void setLevelCoins(int world, int level, int coins) {
		// Coins likewise only rise, so replaying a level and collecting fewer coins keeps the
		// best.
		if(m_levelCoins[world, level] >= coins) {
			return;
		}
		m_levelCoins[world, level] = coins;
		saveLevelFusedValues(world, level);
		
		calculateCoinsTotals();
		AchievementManager.instance.gotNewCoins();
	}
	public void winAchievement(AchievementManager.Achievements achiev) {
		// Each achievement is one bit at its enum value, so setting it again leaves the mask
		// unchanged.
		m_achievementMask = m_achievementMask | (1 << (int)achiev);
		SetInt("m_achievementMask", m_achievementMask);
	}
	public bool isAchievementUnlocked(AchievementManager.Achievements achiev) {
		return (m_achievementMask & (1 << (int)achiev)) > 0;
	}
	public void addBalloonPopped() {
		m_balloonsPopped++;
		SetInt("m_balloonsPopped", m_balloonsPopped);
		AchievementManager.instance.CheckAchievement(AchievementManager.Achievements.Pop50Balloons);
	}
	public void addCloudRide() {
		m_cloudsRide++;
		SetInt("m_cloudsRide", m_cloudsRide);
		AchievementManager.instance.CheckAchievement(AchievementManager.Achievements.Ride50Clouds);
	}
	public void addLoseLive() {
		m_loseLives++;
		SetInt("m_loseLives", m_loseLives);
		AchievementManager.instance.CheckAchievement(AchievementManager.Achievements.Lose50Times);
	}
	public void addKillEnemy() {
		m_killedEnemies++;
		SetInt("m_killedEnemies", m_killedEnemies);
		AchievementManager.instance.CheckAchievement(AchievementManager.Achievements.Kill50Enemies);
	}
	public void switchICloudSupport() {
		m_iCloudEnabled = !m_iCloudEnabled;
		PlayerPrefs.SetInt("m_iCloudEnabled", m_iCloudEnabled ? 1 : 0);
		// Turning the flag off writes the full profile.
		if(!m_iCloudEnabled)
			saveData();
	}
	#region "SaveAll"
	void SetInt(string key, int value) {
		PlayerPrefs.SetInt(key, value);
	}
	int GetInt(string key, int defaultValue) {
		return PlayerPrefs.GetInt(key, defaultValue);
	}
	#endregion
	public void showRateUs() {
		m_showRateUs = true;
	}
	/// <summary>
	/// This is a one-shot flag: the first check after showRateUs returns true and clears it.
	/// </summary>
	public bool mustShowRateUs() {
		if(m_showRateUs) {
			m_showRateUs = false;
			return true;
		}
		return false;
	}
	#region "Leaderboards"
	void UpdateLeaderboards(int world) {
		// Leaderboards are updated only for a signed-in user. The value reported is the sum of
		// best scores over all levels of that world, and worlds 0 to 4 each have their own id.
		if (!Social.localUser.authenticated) {
			return;
		}
		int score = 0;
		for(int i = 0; i < ProfileData.s_levelsCount; i++) {
			score += m_levelScore[world, i];
		}
		string worldLeaderboard;
		switch(world) {
		case 0:
			worldLeaderboard = "YOUR_LEADERBOARD_ID_WORLD_1"; break;
		case 1:
			worldLeaderboard = "YOUR_LEADERBOARD_ID_WORLD_2"; break;
		case 2:
			worldLeaderboard = "YOUR_LEADERBOARD_ID_WORLD_3"; break;
		case 3:
			worldLeaderboard = "YOUR_LEADERBOARD_ID_WORLD_4"; break;
		case 4:
			worldLeaderboard = "YOUR_LEADERBOARD_ID_WORLD_5"; break;
		default:
			worldLeaderboard = ""; break;
		}
		Social.ReportScore(score, worldLeaderboard, null);
	}
	#endregion
}
