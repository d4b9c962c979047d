/// <summary>
/// Holds one side's energy: current and maximum counts, and the seconds needed to gain one unit.
/// </summary>
public class Energy {
	public int MaxEnergy, CurrentEnergy;
	public float SpeedChargeEnergy, TimeChargeOneEnergy;

	public Energy(int maxEnergy, int currentEnergy, float speedChargeEnergy, float timeHaveOneEnergy) {
		MaxEnergy = maxEnergy;
		CurrentEnergy = currentEnergy;
		SpeedChargeEnergy = speedChargeEnergy;
		TimeChargeOneEnergy = timeHaveOneEnergy;
	}
}
