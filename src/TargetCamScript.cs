/*
 * Places the camera 1 unit above and 2.3 units in front of the Target, turned 180 degrees to face
 * it. Until a target exists, it searches again every frame.
 */
using UnityEngine;

public class TargetCamScript : MonoBehaviour
{
	GameObject Target;

	void Start ()
	{
	}

	void Update ()
	{
		if (Target)
		{
			gameObject.transform.position = Target.transform.TransformPoint (0, 1, 2.3f);
			gameObject.transform.rotation = Quaternion.Euler (Target.transform.rotation.eulerAngles.x, Target.transform.rotation.eulerAngles.y + 180f, Target.transform.rotation.eulerAngles.z);
		} else
        {
            Target = GameObject.FindGameObjectWithTag("Target");
        }
	}
}
