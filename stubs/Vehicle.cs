// Small replacement for the vehicle physics package: just the members that src/ calls, with no
// physics behind them.
using UnityEngine;

public class CarDynamics : MonoBehaviour {
	public Skidmarks skidmarks;
}

public class Skidmarks : MonoBehaviour {}

public class DashBoard : MonoBehaviour {
	public GameObject bar;
}

public class CarDamage : MonoBehaviour {
	public bool repair;
}

public class Drivetrain : MonoBehaviour {
	public enum Transmissions { AWD, RWD, FWD }

	public Transmissions transmission;

	public void SetTransmission (Transmissions transmission) {
		this.transmission = transmission;
	}
}
