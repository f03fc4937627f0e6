using UnityEngine;

/*
 * Specials unlock by rank or by purchase. Index 0 is the base special, open from rank 1; indices
 * 1 to 5 are the specials SpecialsManager numbers 1 to 5. A purchase sets "unlocked" + index to 1.
 */
public static class UnlocksManager {
	public static int[] reqRank = new int[]{1,3,7,12,18,23};
	
	public static bool isUnlocked(int i) {
		return PlayerPrefs.GetInt("rankTotal", 1) >= reqRank[i] || PlayerPrefs.GetInt("unlocked" + i, 0) == 1;
	}
	
	public static void unlockPerma(int i) {
		PlayerPrefs.SetInt("unlocked" + i, 1);
	}
}
