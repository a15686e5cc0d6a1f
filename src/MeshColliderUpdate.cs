using UnityEngine;

public class MeshColliderUpdate : MonoBehaviour
{
	public void UpdateCollider ()
	{
		// The engine stand-in has no skinned meshes: the collider's box already follows the citizen.
	}
}
