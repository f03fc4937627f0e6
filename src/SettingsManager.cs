/*
 * Menu ids: each MenuType member is the index of its panel in MenuRoot.panels.
 */
public class SettingsManager {
	public enum MenuType {
		Garage = 1,
		Missions = 2,
		Options = 3,
		Bank = 4,
		Profile = 5,
		Shop = 9,
		Boosts = 10,
		ModifyCar = 11,
		HotDeals = 12,
		Car = 13,
		Unlockables = 16
	}
}
