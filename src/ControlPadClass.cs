using UnityEngine;

/// <summary>
/// The on-screen movement pad of the map. A dialog opening locks it until every key and button
/// has been let go, so a held press does not walk the party on after the dialog closes.
/// </summary>
public class ControlPadClass : MonoBehaviour
{
	bool locked = false;

	public void LockTheControllerUntilUp()
	{
		locked = true;
	}

	void Update()
	{
		if (locked && !Input.anyKey)
		{
			locked = false;
		}
	}
}
