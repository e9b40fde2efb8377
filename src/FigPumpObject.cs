using UnityEngine;

/// <summary>
/// An input responder that FigGame updates through PumpUpdate once registered; destroying it
/// unregisters it.
/// </summary>
public class FigPumpObject : FigInputResponder {
	public bool paused = false;
	UpdateType pumpType;
	bool pumpRegistered;

	public void PumpRegister(UpdateType inType) {
		PumpRegister(inType, 0);
	}

	public void PumpRegister(UpdateType inType, int inPriority) {
		pumpType = inType;
		pumpRegistered = true;
		FigGame.RegisterPump(inType, this, inPriority);
	}

	public virtual void PumpUpdate(float deltaTime) {
	}

	public virtual void OnDestroy() {
		if(pumpRegistered) FigGame.UnregisterPump(pumpType, this);
	}
}
