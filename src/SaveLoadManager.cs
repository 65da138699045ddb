/*
 * Wraps PlayerPrefs in static getters and setters for progress, ads, theme, the admin flag, level
 * order and rate state. Every read supplies a default, so a fresh install starts at level 1 with
 * the built-in level order and rate status 1.
 */
using UnityEngine;

public class SaveLoadManager : MonoBehaviour {
	private const string KEY_LEVEL = "lvl";
	private const string KEY_NO_ADS = "noAds";
	private const string KEY_COLOR_THEME = "colorTheme";
	
	public static int getLevel() {
		return PlayerPrefs.GetInt(KEY_LEVEL, 1);
	}
	
	/// <summary>
	/// No upper bound; LevelGenerator wraps the level number around levelOrder.
	/// </summary>
	public static void increaseLevel() {
		PlayerPrefs.SetInt(KEY_LEVEL, getLevel() + 1);
	}

	public static bool hasNoAds() {
			return PlayerPrefs.GetInt(KEY_NO_ADS, 0) == 1;
	}

	public static void setNoAds(int i) {
			PlayerPrefs.SetInt(KEY_NO_ADS, i);
	}
	
	public static void setColorTheme(int i) {
		PlayerPrefs.SetInt(KEY_COLOR_THEME, i);
	}
	
	public static int getColorTheme() {
		return PlayerPrefs.GetInt(KEY_COLOR_THEME, 0);
	}
	
	// ADMIN STUFF
	
	public static void setCustomLevel(int i) {
			PlayerPrefs.SetInt("customLevel", i);
	}
	
	public static int getCustomLevel() {
			return PlayerPrefs.GetInt("customLevel", 1);
	}	
	
	public static void setAdminRights(int i) {
			PlayerPrefs.SetInt("admRights", i);
	}
	
	public static int getAdminRights() {
			// Only 55 counts as admin; the default 12 is also what SceneTransmission writes when
			// switching admin off.
			return PlayerPrefs.GetInt("admRights", 12);
	}
	
	public static bool isAdmin() {
			return getAdminRights() == 55;
	}

	public static void setLevelOrder(string order) {
			PlayerPrefs.SetString("order", order);
	}

	public static string getLevelOrder() {
			// Comma-separated entries of a three-digit level file, a dash and a two-digit theme;
			// SortLevels may overwrite it from remote config.
			return PlayerPrefs.GetString("order", "101-01,001-01,022-01,049-01,024-01,005-01,702-01,023-01,020-01,601-01,019-01," +
			"037-01,047-01,704-01,015-01,018-01,400-01,021-01,401-01,025-01,700-01,031-01,033-01,701-01,035-01,038-01,705-01,042-01," +
			"048-01,403-01,017-01,028-01,602-01,036-01,045-01,002-01,008-01,016-01,603-01,032-01,409-01,034-01,402-01,039-01,044-01," +
			"405-01,007-01,010-01,013-01,043-01,009-01,404-01,411-01,014-01,406-01,407-01,706-01,026-01,027-01,727-01,412-01,029-01," +
			"041-01,003-01,410-01,707-01,012-01,006-01,408-01,011-01");
	}
	
	// RATE STUFF
	
	public static void setRateStatus(int i) {
		PlayerPrefs.SetInt("rate", i);
	}

	public static int getRateStatus() {
			return PlayerPrefs.GetInt("rate", 1);
	}

	public static void setLastRate(string time) {
		PlayerPrefs.SetString("lastRate", time);
	}
	public static string getLastRate() {
		return PlayerPrefs.GetString("lastRate", string.Empty);
	}
}
