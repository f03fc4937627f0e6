/// <summary>
/// Holds per-car tables, each indexed by car ID. Coin uses PlayerInit's carID with gemMagnetFactor.
/// Every array has seven entries, so IDs run from 0 to 6.
/// </summary>
public class CarStats {

	public static float[] coinFactor = new float[]{1f,1.2f,1.5f,1.8f,2f,2f,2f};
	public static float[] pickupFactor = new float[]{0f,0f,0f,1f,1f,1f,1f};
	public static float[] gemMagnetFactor = new float[]{0f,0f,0f,0f,0f,1f,1f};
	public static float[] handlingFactor = new float[]{0f,0f,0f,0f,0f,0f,1f};
	public static float[] oilFactor = new float[]{0f,0f,1f,1f,1f,1f,1f};
	public static float[] scoreFactor = new float[]{1f,1f,1f,1f,2f,2f,2f};
	public static int[] carCost = new int[]{0,2000,15000,35000,60000,80000,100000};
	public static int[] carRank = new int[]{0,5,15,25,35,45,55};
	
}
